/*
 * A pause panel whose buttons resume the game or fade back to the menu.
 */
using UnityEngine;

public class GUIPause : GUIBase
{
	public void initialize()
	{

	}

	public void btResumeClick()
	{
		MonoBehaviourSingleton<GameLogic>.Instance.resumeGame();
	}

	public void btMenuClick()
	{
		MonoBehaviourSingleton<GameLogic>.Instance.loadMenu();
	}
}
