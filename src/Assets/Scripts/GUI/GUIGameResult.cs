/*
 * Shows the end-of-level panel. show fades the panel in while sliding its content into place, and
 * initializeGUI sets the stars and the new-record badge. Update then blinks the new-record label
 * and its underlines. GameLogic fills the text labels directly before it calls initializeGUI.
 */
using UnityEngine;

public class GUIGameResult : GUIBase
{
	public UISprite back;
	public Transform container;
	public UILabel labelTime;
	public UILabel labelAccuracy;
	public UILabel labelMoney;
	public UILabel labelScore;
	public UILabel labelTargets;
	public UILabel labelHeadshots;
	public UILabel labelBestScore;
	public UISprite star1;
	public UISprite star2;
	public UISprite star3;
    public GameObject containerFiled;
    //New Record
    public UISprite newRecordContainer;
    public UILabel newRecordLabel;
    public UISprite newUnderline1;
    public UISprite newUnderline2;
    bool isAnimateNewRecord = false;
    float currentAlpha = 0f;
    float animSpeed = 3f;
    /// <summary>
    /// How many times the alpha must reach 1 before the blinking stops.
    /// </summary>
    int blinkCount = 5;


    public void initialize()
    {
    }

    public void initializeGUI(int starsCount, bool isNewRecord)
    {
        // A starsCount of -1, which a failed level produces, hides all three stars.
        star1.gameObject.SetActive(starsCount >= 1);
        star2.gameObject.SetActive(starsCount >= 2);
        star3.gameObject.SetActive(starsCount >= 3);

        newRecordContainer.gameObject.SetActive(isNewRecord);
        isAnimateNewRecord = isNewRecord;
        // When the record is animated, the label starts invisible and Update brings it up.
        newRecordLabel.alpha = isAnimateNewRecord ? 0f : 1;
    }

	public override void hide()
	{
		base.hide();
		back.gameObject.SetActive(false);
	}

	public override void show()
	{
		back.gameObject.SetActive(true);
		gameObject.SetActive(true);
		GetComponent<UIPanel>().alpha = 0.1f;
		TweenAlpha.Begin(gameObject, 0.3f, 1f);

		// Moves the container 75 units up, then tweens it to local zero over 0.3 s.
		Vector3 newPos = container.localPosition;
		newPos.y += 75;
		container.localPosition = newPos;
		TweenPosition.Begin(container.gameObject, 0.3f, Vector3.zero);
	}

    void Update()
    {
        if (isAnimateNewRecord)
        {
            // Alpha ramps between 0 and 1 at 3 per second and reverses at each end, so one blink
            // lasts about 2/3 s. After the fifth peak the flag clears while alpha is 1, which
            // leaves the badge fully visible.
            currentAlpha += animSpeed * Time.deltaTime;
            if (currentAlpha >= 1)
            {
                currentAlpha = 1;
                animSpeed *= -1;
                blinkCount--;
                if (blinkCount <= 0)
                {
                    isAnimateNewRecord = false;
                }
            }
            if (currentAlpha <= 0)
            {
                currentAlpha = 0;
                animSpeed *= -1;
            }
            newRecordLabel.alpha = currentAlpha;
            newUnderline1.alpha = currentAlpha;
            newUnderline2.alpha = currentAlpha;
        }
    }

	public void btMainMenuClick()
	{
		MonoBehaviourSingleton<GameLogic>.Instance.loadMenu();
	}
}
