// Stand-in for the engine's audio and animation (UnityEngine): nothing sounds or moves; each start is printed.
using UnityStub;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        internal AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        public float length { get; private set; }

        /// <summary>
        /// Ignores channels and stream; keeps only the name, with lengthSamples / frequency as the
        /// length.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip(name, (float) lengthSamples / frequency);
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;

        public void Play()
        {
            if (clip != null) Engine.Print("[sound] " + clip.name);
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            if (oneShot != null) Engine.Print("[sound] " + oneShot.name);
        }

        /// <summary>
        /// Empty here; Unity's Stop halts the source.
        /// </summary>
        public void Stop()
        {
        }
    }

    public class Animator : Behaviour
    {
        public string State { get; private set; }

        public void Play(string stateName)
        {
            if (!enabled) return;
            State = stateName;
            Engine.Print("[anim] " + name + " " + stateName);
        }
    }
}
