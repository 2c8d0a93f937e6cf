/*
 * A message panel that hides itself when its OK button is clicked.
 */
using UnityEngine;

public class GUIReplayMessage : GUIBase
{
	public void btOkClick()
	{
		hide();
	}
}
