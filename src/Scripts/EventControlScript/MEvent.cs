/*
 * Base for press and release handlers; both methods do nothing by default.
 */
using UnityEngine;

public class MEvent : MonoBehaviour
{
    public virtual void Press(Vector3 _point) { }
    public virtual void Release() { }
}
