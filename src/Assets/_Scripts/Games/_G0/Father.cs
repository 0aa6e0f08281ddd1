/*
 * Picks a random destination city into CrossSerings.City and starts the music at full volume. It
 * then walks the father to a fixed point. On arrival it plays the ticket animation and the cheers,
 * and after a delay loads "Lottery", but only if the scene has not changed in the meantime.
 */
using System;
using Assets._Scripts.All;
namespace Assets._Scripts.Games._G0
{
    using UnityEngine;
    using Random = UnityEngine.Random;

    class Father : MonoBehaviour
    {
        public Animator AnimatorFather;
        public AudioClip MusicClip;
        private void Start()
        {
            // Random.Range with ints excludes the upper bound, so it runs one past the last city.
            CrossSerings.City = (Citye) Random.Range((int) Citye.Cyprus, (int) Citye.United_Arab_Emirates + 1);

            All.Sounds.Music.Play(MusicClip);
            All.Sounds.Music.Volume = 1f;
            AnimatorFather.Play(FatherAnim.walk.ToString());
            var dot = new Vector3(5.47f, -5.29f, 3.15f);
            Feature.MoveTowardsTo(transform, dot, 3,
                () =>
                {
                    AnimatorFather.Play(FatherAnim.ticket.ToString());
                    // Captured so the delayed callback does nothing if the player has left, for
                    // example through Menu.
                    var lvl = Application.loadedLevel;
                    Feature.Invoke(2, () =>
                    {
                        if (Application.loadedLevel != lvl)
                        {
                            return;
                        }
                        ManagerGoogle.Instance.ShowFullscreenBanner();
                        Application.LoadLevel("Lottery");
                    });
                    All.Sounds.VoiceController.PlaySetAtOneTime(All.Sounds.Voices.dpHooray, All.Sounds.Voices.mpHooray, All.Sounds.Voices.ppExcellent);
                });
        }

        public void Menu()
        {
            ManagerGoogle.Instance.ShowFullscreenBanner();
            Application.LoadLevel("Menu");
        }

        /// <summary>
        /// The member names are passed to Animator.Play as state names, so renaming a member breaks
        /// the lookup.
        /// </summary>
        private enum FatherAnim
        {
            idle,
            car_idle,
            final,
            walk,
            final1,
            run,
            leaving_the_room,
            ticket
        }
    }
}
