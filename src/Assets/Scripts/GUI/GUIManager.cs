/*
 * Holds the game-scene panels and brings them up. initialize fades a full-screen cover from opaque
 * to clear, initializes the game, pause and result panels, and shows only the game HUD. The pause
 * and result panels are shown over the HUD without hiding it.
 */
using UnityEngine;

public class GUIManager : MonoBehaviourSingleton<GUIManager>
{
	public GUIGame guiGame;
	public GUIPause guiPause;
	public GUIGameResult guiGameResult;
	public GUIReplayMessage guiReplayMessage;
	public UIPanel fade;

	public void initialize()
	{
		fade.gameObject.SetActive(true);
		fade.alpha = 1;
		// After a 0.3 s delay the cover fades out over 0.8 s, and onFade then disables it.
		TweenAlpha tweenAlpha = TweenAlpha.Begin(MonoBehaviourSingleton<GUIManager>.Instance.fade.gameObject, 0.8f, 0f);
		tweenAlpha.delay = 0.3f;
		tweenAlpha.eventReceiver = gameObject;
		tweenAlpha.callWhenFinished = "onFade";

		guiGame.initialize();
		guiPause.initialize();
		guiGameResult.initialize();

		showGuiGame();
	}

	private void onFade()
	{
		fade.gameObject.SetActive(false);
	}

	private void hideAll()
	{
		guiGame.hide();
		guiPause.hide();
		guiGameResult.hide();
		guiReplayMessage.hide();
	}

	//GuiGame
	public void showGuiGame()
	{
		hideAll();
		guiGame.show();
	}

	//Gui Pause
	public void showPause()
	{
		guiPause.show();
	}

	//Gui Game Result
	public void showResult()
	{
		guiGameResult.show();
	}

	//Replay Message
	public void showReplayMessage()
	{
		guiReplayMessage.show();
	}
}
