/*
 * Plays named clips through PlayOneShot on the required AudioSource and plays the source's own
 * clip in playPrepare; pause and resume save and restore that playback time, while playPrepare and
 * play do nothing when PlayerData.IsPlaySound is off.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundManager : MonoBehaviourSingleton<SoundManager>
{
	public AudioClip[] sounds;
	
	private bool isPausedPrepare;
	private float prepareTime;
	
	public void playPrepare ()
	{
		if (PlayerData.IsPlaySound) {
			audio.Play ();
		}
	}   
	
	public void play (string soundName)
	{
		for (int i = 0; i < sounds.Length; i++) {
			if (sounds[i].name == soundName) {
				if (PlayerData.IsPlaySound) {
					audio.PlayOneShot (sounds[i]);
				}
				break;
			}
		}
	}
	
	public void pause ()
	{
		if (audio.isPlaying) {
			isPausedPrepare = true;
			audio.Pause ();
			prepareTime = audio.time;
		}
	}
	
	public void resume ()
	{
		if (isPausedPrepare) {
			isPausedPrepare = false;
			audio.Play ();
			audio.time = prepareTime;
		}
	}
}
