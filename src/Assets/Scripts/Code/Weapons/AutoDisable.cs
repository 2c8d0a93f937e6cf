/*
 * Attached at runtime by Create, it counts a delay down each frame, then destroys or deactivates
 * its object, and plays an optional clip on collision.
 */
using UnityEngine;

public class AutoDisable : MonoBehaviour
{
    private float Delay;
    private bool IsDestroy;
    private AudioClip TouchClip;

    public static void Create(GameObject _object, float _delay, bool _isDestroy, AudioClip _clip = null)
    {
        AutoDisable _autoDisable = _object.AddComponent<AutoDisable>();
        _autoDisable.Delay = _delay;
        _autoDisable.IsDestroy = _isDestroy;
        _autoDisable.TouchClip = _clip;
    }

    public void Update()
    {
        // Counts down in game time; a delay of 0 or less acts on the first Update.
        Delay -= Time.deltaTime;
        if (Delay > 0)
        {
            return;
        }

        if (IsDestroy)
        {
            Destroy(gameObject);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    public void OnCollisionEnter()
    {
        if (TouchClip == null || !PlayerData.IsPlaySound)
        {
            return;
        }

        // An AudioSource is added on the first collision that plays a sound, if the object has
        // none.
        if (audio == null)
        {
            gameObject.AddComponent<AudioSource>();
        }

        audio.PlayOneShot(TouchClip);
    }
}
