/*
 * Singleton top bar that shows PlayerData.Money, a need-money popup and a sound toggle icon, and
 * owns a music AudioSource. Awake hides the popup, hooks money changes, draws the current balance
 * and icon, and starts or stops the music. OnDestroy unhooks the money handler.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class MoneyBar : MonoBehaviourSingleton<MoneyBar>
{
	public UILabel MoneyText;
	public GameObject NeedMoney;
	public UISprite SoundClick;
    public AudioSource Music;
    public void Awake()
    {
        NeedMoney.SetActive(false);
        if(PlayerData.OnMoneyChange != null)
        {
            PlayerData.OnMoneyChange += MoneyChange;
        }

		MoneyChange(PlayerData.Money, 0);
		RefreshMusicSound();
        
        if(PlayerData.IsPlayMusic)
        {
            Music.Play();
        }
        else
        {
            Music.Stop();
        }
    }

    /// <summary>
    /// Icon reflects the global sound flag: Music_On when set, Music_Off otherwise.
    /// </summary>
    public void RefreshMusicSound()
	{
		if(PlayerData.IsGlobalSoundsMusic)
		{
			SoundClick.spriteName = "Music_On";
		}
		else
		{
			SoundClick.spriteName = "Music_Off";
		}
	}

	public void OnDestroy()
	{
		PlayerData.OnMoneyChange -= MoneyChange;
	}

    /// <summary>
    /// Ignores both arguments and reads PlayerData.Money directly, so any call redraws the current
    /// balance.
    /// </summary>
    public void MoneyChange(int _money, int _delta)
    {
        Debug.Log("Refresh Money");
		MoneyText.text = PlayerData.Money.ToString();
    }

    public void ShowNeedMoney()
    {
        NeedMoney.SetActive(true);
    }

    public void CloseNeedMoney()
    {
        NeedMoney.SetActive(false);
    }

	/// <summary>
	/// Flips the global sound flag and redraws the icon. Playback then follows
	/// PlayerData.IsPlayMusic.
	/// </summary>
	public void ChangeStateSound()
	{
		PlayerData.IsGlobalSoundsMusic = !PlayerData.IsGlobalSoundsMusic;
		RefreshMusicSound();

        if (PlayerData.IsPlayMusic)
        {
            Music.Play();
        }
        else
        {
            Music.Stop();
        }
	}
}
