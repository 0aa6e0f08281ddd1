/*
 * An enum that declares no values at all.
 */
namespace Assets._Scripts.All.Sounds
{
    public enum Musics
    {
    }
}
