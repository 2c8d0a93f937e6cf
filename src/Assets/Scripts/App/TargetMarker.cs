/*
 * Has no behaviour: both of its Unity callbacks are empty.
 */
using UnityEngine;

public class TargetMarker : MonoBehaviour
{
    void Start ()
    {
	
	}
	
	void Update ()
    {
	
	}
}
