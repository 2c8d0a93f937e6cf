/*
 * Switch that toggles a target object on a plain click, rotates while dragged, and removes a
 * weapon part when dragged past half its range.
 */
using UnityEngine;

public class SwitchSimulation : UsingWeaponPart
{
	public bool State;
	public float Treshold;
	public GameObject Object;
	public GameObject RemoveObjectFromWeaponPart;
	public float DeltaAngle;
	public Vector3 RotateAxis;    

	public override void OnClick()
	{
		State = true;
		
		base.OnClick ();
	}

	public override bool OnMove(float _distance)
	{
		transform.eulerAngles = InitRotation + RotateAxis * DeltaAngle * Distance;
		
		// Dragging past Treshold clears State, so that release no longer toggles Object. Returning
		// true also lets the base Update move the part.
		if (Mathf.Abs(Distance) > Treshold)
		{
			State = false;
			return true;
		}

		return false;
	}

	public override void OnReset()
	{
		// State is still true only when a click was not followed by a drag past Treshold.
		if (State && Object != null)
		{
			Object.SetActive(!Object.activeSelf);
		}

		// Distance is compared by size, so a drag in either direction counts.
		if (Mathf.Abs(Distance) > (MaxDistance-MinDistance) * 0.5f && RemoveObjectFromWeaponPart != null)
		{
            WeaponBase.Instance.RemovePart(RemoveObjectFromWeaponPart);
			SimulationWindow.Instance.ManuallyRefreshAllIcons();
		}

      
		State = false;

		base.OnReset();
	}
}
