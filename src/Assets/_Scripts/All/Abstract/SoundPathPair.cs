/*
 * Pairs a sound kind with the clip path that SoundController loads.
 */
namespace Assets._Scripts.All.Abstract
{
    public class SoundPathPair<T>
    {
        public T Sound;
        public string Path;
    }
}
