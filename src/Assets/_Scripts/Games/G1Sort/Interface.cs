/*
 * Holds scene references for the sorting game; on a win it hides the bags, disables all items and
 * plays each family member's leaving animation.
 */
using Assets._Scripts.All;
using Assets._Scripts.All.Sound;
using Assets._Scripts.All.Sounds;
using UnityEngine;

namespace Assets._Scripts.Games.G1Sort
{
    internal class Interface : MonoBehaviour
    {
        public ItemSelector ItemSelector;
        public Bags Bags;
        public Animator EvdavioAnimator;
        public Animator HenryAnimator;
        public Animator FatherAnimator;
        public Animator MotherAnimator;

        public void OnWin()
        {
            Bags.gameObject.SetActive(false);
            ItemSelector.DisableAllItems();

            EvdavioAnimator.Play("leaving_the_room");
            HenryAnimator.Play("leaving_the_room");
            FatherAnimator.Play("leaving_the_room");
            // The mother animator uses its own state name, unlike the other three.
            MotherAnimator.Play("leaving_the_room 1");
        }
    }
}
