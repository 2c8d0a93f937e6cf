/*
 * Options screen that copies PlayerData settings into its toggles and slider when shown and writes
 * each change back from UI callbacks.
 */
using UnityEngine;

public class OptionsWindow : WindowBase 
{
    public ToggleState ToggleControl;
    public ToggleState ToggleYAxis;
    public UISlider SensivitySlider;
    public UIToggle Sound;
    public UIToggle Music;
    public override void OnShow()
    {
        // Values are assigned before SetState so the toggle visuals reflect the stored settings.
        ToggleControl.ToggleButton.value = PlayerData.IsScreenControll;
        ToggleYAxis.ToggleButton.value = PlayerData.IsInverseYAxis;
        ToggleControl.SetState();
        ToggleYAxis.SetState();
        SensivitySlider.value = PlayerData.Sensivity;
        Sound.value = PlayerData.IsPlaySound;
        Music.value = PlayerData.IsPlayMusic;
        base.OnShow();
    }

    public void ChangeControll()
    {
        ToggleControl.SetState();
        PlayerData.IsScreenControll = ToggleControl.ToggleButton.value;
    }

    public void ChangeYAxis()
    {
        ToggleYAxis.SetState();
        PlayerData.IsInverseYAxis = ToggleYAxis.ToggleButton.value;
    }

    public void SensivityChange(float _value)
    {
        PlayerData.Sensivity = _value;
    }

    /// <summary>
    /// Sound and music changes recompute the global flag and save at once. Control, axis and
    /// sensitivity changes only set PlayerData here.
    /// </summary>
    public void SoundsChange()
    {
        PlayerData.IsPlaySound = Sound.value;
        PlayerData.CheckGlobalMusic();
        PlayerData.SaveData();
    }

    public void MusicChange()
    {
        PlayerData.IsPlayMusic = Music.value;
        PlayerData.CheckGlobalMusic();
        PlayerData.SaveData();

        // The shared MoneyBar music source follows the new setting immediately.
        if (PlayerData.IsPlayMusic)
        {
            MoneyBar.Instance.Music.Play();
        }
        else
        {
            MoneyBar.Instance.Music.Stop();
        }
    }
}
