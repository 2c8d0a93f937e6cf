/*
 * Component that marks a hit collider as a target; OnShoot forwards isHostage.
 */
using UnityEngine;

public class TargetCollider : MonoBehaviour
{
	public bool isHostage;
}
