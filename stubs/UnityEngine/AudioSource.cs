// Stand-in for UnityEngine.AudioSource: nothing is heard. Each clip played is written to the console log
// (standard error) as "sound: NAME" and kept, in order, in `played`; the music (`clip`, `Play`) as
// "music: NAME volume V" when it starts or its volume changes, "music stops: NAME" when it stops.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public readonly List<string> played = new List<string>();

        private float m_Volume = 1f;

        public AudioClip clip;

        public bool loop;

        public bool isPlaying { get; private set; }

        public float volume
        {
            get { return m_Volume; }
            set
            {
                if (isPlaying && value != m_Volume)
                {
                    Debug.Log("music: " + clip.name + " volume " + value);
                }
                // Any value is kept, unlike Unity, which clamps volume to 0..1.
                m_Volume = value;
            }
        }

        public void PlayOneShot(AudioClip clip)
        {
            played.Add(clip.name);
            Debug.Log("sound: " + clip.name);
        }

        public void Play()
        {
            if (clip != null)
            {
                isPlaying = true;
                Debug.Log("music: " + clip.name + " volume " + m_Volume);
            }
        }

        public void Stop()
        {
            if (isPlaying)
            {
                isPlaying = false;
                Debug.Log("music stops: " + clip.name);
            }
        }
    }
}
