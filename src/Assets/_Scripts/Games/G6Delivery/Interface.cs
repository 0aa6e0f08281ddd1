namespace Assets._Scripts.Games.G6Delivery
{
    using System.Linq;
    using All.Sounds;
    using All.Sound;
    using UnityEngine;

    class Interface : MonoBehaviour
    {
        public Transporter Transporter;
        public EvdavioFamilyMember[] EvdavioFamily;

        public bool CanAddBag(Bag bag)
        {
            // TryAddBag returns 1 for a match; if every member returns nonzero the bag just goes back
            // to the belt, while any 0 counts as a wrong pick and gets the error feedback.
            if (EvdavioFamily.Any(evdavioFamilyMember => evdavioFamilyMember.TryAddBag(bag) == 1))
            {
                print(1);
                return true;
            }
           if (EvdavioFamily.All(evdavioFamilyMember => evdavioFamilyMember.TryAddBag(bag) != 0))
                {
                    Effects.Play(Effect.back_bag);
                    return false;
                }
                else
                {
                    Effects.Play(Effect.wrong);
                    VoiceController.Play(Voices.ppNotRight);
                }
            print(0);
            return false;
        }
    }
}
