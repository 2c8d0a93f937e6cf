// Stand-in for UnityEngine.AudioSource and AudioClip (Unity engine): sounds that play for their clip's length, heard by the host as names.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.length = (float)lengthSamples / frequency;
            return clip;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;

        private bool playing;
        private double startedAt;
        private float pausedAt;
        private List<KeyValuePair<AudioClip, double>> oneShots = new List<KeyValuePair<AudioClip, double>>();

        public bool isPlaying
        {
            get { return playing && clip != null && (loop || Engine.now < startedAt + clip.length); }
        }

        public void Play()
        {
            // A disabled or inactive source is skipped silently here; Unity also does not play it,
            // but logs a warning.
            if (enabled && gameObject.activeInHierarchy)
            {
                playing = true;
                startedAt = Engine.now;
            }
        }

        public void Pause()
        {
            pausedAt = time;
            playing = false;
        }

        public float time
        {
            get { return playing ? (float)(Engine.now - startedAt) : pausedAt; }
            set
            {
                startedAt = Engine.now - value;
                pausedAt = value;
            }
        }

        public void Stop()
        {
            playing = false;
            oneShots.Clear();
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip != null && enabled && gameObject.activeInHierarchy)
            {
                oneShots.Add(new KeyValuePair<AudioClip, double>(clip, Engine.now + clip.length));
            }
        }

        // The names of the clips sounding now, for the host.
        public static IEnumerable<string> Sounding
        {
            get
            {
                List<string> names = new List<string>();
                foreach (Object o in Engine.live)
                {
                    AudioSource source = o as AudioSource;
                    if (source == null || source.destroyed || !source.enabled || !source.gameObject.activeInHierarchy)
                    {
                        continue;
                    }
                    if (source.isPlaying)
                    {
                        names.Add(source.clip.name);
                    }
                    source.oneShots.RemoveAll(s => s.Value <= Engine.now);
                    foreach (KeyValuePair<AudioClip, double> s in source.oneShots)
                    {
                        names.Add(s.Key.name);
                    }
                }
                return names;
            }
        }

        internal override void OnDeactivated()
        {
            Stop();
        }

        internal override void AfterClone(Component original)
        {
            playing = false;
            oneShots = new List<KeyValuePair<AudioClip, double>>();
        }
    }
}
