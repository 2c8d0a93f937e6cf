/*
 * Per-spot settings held as plain inspector fields, with no behaviour of their own.
 */
using UnityEngine;

public class TargetPlace : MonoBehaviour
{
    public int groupIndex = 0;
    public bool isMovable = false;
    public bool rotateToPlayer = false;
    public bool forceWithoutHostage = false;
}
