/*
 * When the main menu is shown, starts or stops its music source to match PlayerData.IsPlayMusic
 * before the base handling runs.
 */
using UnityEngine;

public class MainMenuWindow : WindowBase 
{
    public AudioSource MusicSource;

    public override void OnShow()
    {
        if(PlayerData.IsPlayMusic)
        {
            MusicSource.Play();
        }
        else
        {
            MusicSource.Stop();
        }
        base.OnShow();
    }
}
