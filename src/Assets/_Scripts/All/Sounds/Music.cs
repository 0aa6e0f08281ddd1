/*
 * Static music player that sets up the shared SoundController<Musics> source to loop, and exposes
 * its volume and a pass-through Play.
 */
namespace Assets._Scripts.All.Sounds
{
    internal class Music : Assets._Scripts.All.Abstract.SoundController<Musics>
    {
        /// <summary>
        /// Runs before Music's first static member use, so these settings apply before Volume or
        /// Play.
        /// </summary>
        static Music()
        {
            IsLocalSound = false;
            Prefix = "Sounds";
            Source.loop = true;
        }
        public static float Volume
        {
            get
            {
                return Source.volume;
            }
            set
            {
                Source.volume = value;
            }
        }
        public static void Play(UnityEngine.AudioClip clip)
        {
            Assets._Scripts.All.Abstract.SoundController<Musics>.Play(clip);
        }
    }
}
