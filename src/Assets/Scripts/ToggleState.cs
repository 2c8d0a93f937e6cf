/*
 * Shows Background when the toggle is off and Checkmark when it is on. SetState has to be called
 * after the toggle's value changes.
 */
using UnityEngine;

public class ToggleState : MonoBehaviour {
	public UIToggle ToggleButton;
	public GameObject Background;
	public GameObject Checkmark;

	public void SetState() {
		Background.SetActive(!ToggleButton.value);
		Checkmark.SetActive(ToggleButton.value);
	}
}
