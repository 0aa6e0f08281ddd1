/*
 * Plays sounds of kind T through one AudioSource per T, created on first use and kept across scene
 * loads. Play loads a clip by path and returns its length, so callers can time what follows.
 * PlaySet schedules clips back to back through Feature.Invoke. PlaySomeOf picks one pair at
 * random, and PlaySetAtOneTime starts them all together.
 */
using System.Linq;
using Assets._Scripts.Start;
using UnityEngine;

namespace Assets._Scripts.All.Abstract
{
    /// <summary>
    /// One kept AudioSource per sound kind. Language-dependent sounds come from the downloaded bundle,
    /// the others from Resources under Prefix; a clip that is not there plays nothing and lasts 0 s.
    /// </summary>
    public abstract class SoundController<T>
    {
        protected static bool IsLocalSound = true;
        protected static string Prefix = string.Empty;
        /// <summary>
        /// Static in a generic class, so each closed T has its own source; Unity's null check
        /// rebuilds it if the object was destroyed.
        /// </summary>
        private static AudioSource _source;

        protected static AudioSource Source
        {
            get
            {
                if (!_source)
                {
                    var sourceObject = new GameObject(typeof(T).Name);
                    Object.DontDestroyOnLoad(sourceObject);
                    _source = sourceObject.AddComponent<AudioSource>();
                }
                return _source;
            }
        }

        public static void Play(AudioClip clip)
        {
            Source.clip = clip;
            Source.Play();
        }

        public static void Stop()
        {
            Source.Stop();
        }

        protected static float Play(T sound, string path)
        {
            var clip = Load(path);
            // A missing clip plays nothing and returns 0.
            if (clip == null) return 0;
            Play(clip);
            return clip.length;
        }

        protected static float PlaySet(SoundPathPair<T>[] pairs)
        {
            var total = 0f;
            // Clips of 1.5 s and 2 s start at 0 s and 1.5 s, and the total is 3.5 s; missing clips
            // leave no gap.
            foreach (var clip in pairs.Select(pair => Load(pair.Path)).Where(clip => clip != null))
            {
                Feature.Invoke(total, () => Play(clip));
                total += clip.length;
            }
            return total;
        }

        protected static float PlaySomeOf(SoundPathPair<T>[] pairs)
        {
            // The integer Random.Range excludes its upper bound, so any index can be chosen; an
            // empty array throws.
            var pair = pairs[Random.Range(0, pairs.Length)];
            return Play(pair.Sound, pair.Path);
        }

        protected static void PlaySetAtOneTime(SoundPathPair<T>[] pairs)
        {
            foreach (var clip in pairs.Select(pair => Load(pair.Path)).Where(clip => clip != null))
            {
                // PlayOneShot lets the clips overlap on the shared source.
                Source.PlayOneShot(clip);
            }
        }

        private static AudioClip Load(string path)
        {
            if (!IsLocalSound) return Resources.Load<AudioClip>(Prefix + "/" + path);
            return LoadAssets.Asset == null ? null : LoadAssets.Asset.LoadAsset<AudioClip>(path);
        }
    }
}
