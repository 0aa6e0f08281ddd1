/*
 * Sets up the Effect sound controller as non-local under "Sounds/Effects" and plays an effect by
 * its enum name.
 */
namespace Assets._Scripts.All.Sound
{
    internal class Effects : Abstract.SoundController<Effect>
    {
        static Effects()
        {
            IsLocalSound = false;
            Prefix = "Sounds/Effects";
        }

        public static float Play(Effect effect)
        {
            return Play(effect, effect.ToString());
        }
    }
}
