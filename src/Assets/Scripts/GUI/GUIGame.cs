/*
 * Drives the in-game HUD, showing a 3-2-1 countdown that reveals the aim when it ends, a row of
 * bullet icons with an ammo multiplier label, and a sound toggle sprite. Its buttons pass input on
 * to the player controller, the weapon and the game logic singletons. initialize must run first,
 * because it puts the prefab bullet into the icon list and starts the countdown chain. GameLogic
 * then calls setBulletsCount every frame, and that method reuses, hides or clones icons to match
 * the ammo count.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUIGame : GUIBase
{
	public Aim aim;
	public UILabel labelAmmo;
	public UILabel labelAmmoMultiply;
	public UILabel labelTime;
	public UILabel labelTimeMilliseconds;
	public UILabel txtInfo;
    public VirtualJoystickRegion joystick;
	public UIButton btSwitchMode;
	public UILabel labelSwitchMode;
	public GameObject prefabBullet;//Bullet counter
    public GameObject prefabCounter;
    GameObject currentCounter;
	private float spacingBulletsHorizontal = 5f;
	private float spacingBulletsVertical = 5f;
	/// <summary>
	/// Limits the number of icons in a row, and is also the divisor for the multiplier label.
	/// </summary>
	private int maxBulletsInLine = 20;

	private List<GameObject> bullets = new List<GameObject>();

	public GameObject tapArea;
	/// <summary>
	/// Starts at 1 because initialize adds the prefab bullet to the list as the first icon.
	/// </summary>
	private int visibleBulletsCount = 1;
    bool isCounterWork = true;
    /// <summary>
    /// The next number the countdown shows; showCount displays 3, 2 and 1, decrementing after each.
    /// </summary>
    int counter = 3;
    public UISprite SoundClick;

	public void initialize()
	{
        aim.initialize();
        aim.gameObject.SetActive(false);
		bullets.Add(prefabBullet);

        showCount();
        RefreshMusicSound();
	}

    public void onCounterEnd()
    {
        isCounterWork = false;
        aim.gameObject.SetActive(true);
    }
    public void showCount()
    {
        // Only the first step waits 1 second before it scales in; each later step starts as soon
        // as the previous tween completes.
        float delay = currentCounter == null? 1f:0f;
        if (currentCounter != null)
        {
            TweenAlpha.Begin(currentCounter, 0.2f, 0f);
        }
        // At 0 the last label has just been faded out, so the chain stops by enabling the aim
        // instead of scheduling another call.
        if (counter == 0)
        {
            aim.gameObject.SetActive(true);
            return;
        }
        currentCounter = Object.Instantiate(prefabCounter) as GameObject;
        currentCounter.SetActive(true);
        currentCounter.transform.parent = prefabCounter.transform.parent;
        currentCounter.transform.localPosition = prefabCounter.transform.localPosition;
        currentCounter.transform.localScale = new Vector3(0,0,1);
        currentCounter.GetComponent<UILabel>().alpha = 1f;
        currentCounter.GetComponent<UILabel>().text = counter.ToString();
        // iTween calls showCount on this object when the 1.1 s scale from zero to 1.5 finishes, so
        // each call schedules the next until counter reaches 0.
        iTween.ScaleTo(currentCounter, iTween.Hash("scale", new Vector3(1.5f, 1.5f, 1.5f), "islocal", true, "time", 1.1f,
            "oncomplete", "showCount",
            "oncompletetarget", gameObject,
            "delay", delay));
        counter--;
    }
    public void RefreshMusicSound()
    {
        if (PlayerData.IsGlobalSoundsMusic)
        {
            SoundClick.spriteName = "sound_ingame";
        }
        else
        {
            SoundClick.spriteName = "sound_ingame_off";
        }
    }
    public void btSoundClick() {
        PlayerData.IsGlobalSoundsMusic = !PlayerData.IsGlobalSoundsMusic;
        RefreshMusicSound();
    }
	public void btAimClick()
	{
		MonoBehaviourSingleton<GameLogic>.Instance.gamePlayerController.switchAimType();
	}

	public void btFirePress()
	{
		MonoBehaviourSingleton<GameLogic>.Instance.gamePlayerController.StartShoot();
	}

	public void btFireRelease()
	{
		MonoBehaviourSingleton<GameLogic>.Instance.gamePlayerController.StopShoot();
	}

	public void btReloadPress()
	{
		MonoBehaviourSingleton<GameLogic>.Instance.gamePlayerController.StartReload();
	}

	public void btPauseClick()
	{
		MonoBehaviourSingleton<GameLogic>.Instance.pauseGame();
	}

	public void tapAreaClick()
	{
		MonoBehaviourSingleton<GameLogic>.Instance.gamePlayerController.startRotate();
	}

	public void setBulletsCount(int count)
	{
        labelAmmo.text = count.ToString();
		//do remove
		for(int i = bullets.Count - 1; i >= count; i--)
		{
			bullets[i].gameObject.SetActive(false);
		}
		//do add
		for(int i = visibleBulletsCount; i < count; i++)
		{
			if(bullets.Count <= i)
			{
				if(bullets.Count < maxBulletsInLine)
				{
					addBullet();
				}
			}
			else
			{
				bullets[i].gameObject.SetActive(true);
			}
		}

		// For example, a count of 45 gives ceil(45/20) = 3, shown as "3x"; any count of 20 or
		// fewer gives 1 and hides the label.
		int ammoMultiplyCount = Mathf.CeilToInt((float)count / maxBulletsInLine); 
		labelAmmoMultiply.text = ammoMultiplyCount + "x";
		labelAmmoMultiply.gameObject.SetActive(ammoMultiplyCount > 1);

		visibleBulletsCount = count;
	}

	private void addBullet()
	{
		GameObject newBullet = Instantiate(prefabBullet) as GameObject;
		newBullet.transform.parent = prefabBullet.transform.parent;
		newBullet.transform.localScale = new Vector3(1,1,1);

		// The current list size is split into a row (x) and a place in that row (y). Each place
		// moves the icon left by the sprite width plus 5, and each row moves it down, so index 3
		// with width 10 sits 45 units left of the prefab.
		int x = bullets.Count / maxBulletsInLine;
		int y = bullets.Count % maxBulletsInLine;
		UISprite sr = newBullet.GetComponent<UISprite>();
		Vector3 position = prefabBullet.transform.localPosition;
		position.x -= y * (spacingBulletsHorizontal + sr.width);
		position.y -= x * (spacingBulletsVertical + sr.height);
		newBullet.transform.localPosition = position;

		bullets.Add(newBullet);
	}

	/// <summary>
	/// Flipped on every switch click and used only to choose the button sprite and the label text.
	/// </summary>
	private bool isAutoMode = true;
	public void btSwitchClick()
	{
		MonoBehaviourSingleton<WeaponBase>.Instance.SwitchMode();
		isAutoMode = !isAutoMode;
		if(isAutoMode)
		{
			btSwitchMode.normalSprite = "auto_aim";
			labelSwitchMode.text = "auto";
		}
		else
		{
			btSwitchMode.normalSprite = "auto_aim01";
			labelSwitchMode.text = "semi auto";
		}
	}
}
