// Stand-in for UnityEngine.AudioSource: nothing is heard. Each clip played is written to the console log
// (standard error) as "sound: NAME" and kept, in order, in `played`.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public readonly List<string> played = new List<string>();

        public void PlayOneShot(AudioClip clip)
        {
            played.Add(clip.name);
            Debug.Log("sound: " + clip.name);
        }
    }
}
