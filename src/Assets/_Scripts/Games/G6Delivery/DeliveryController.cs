/*
 * Controls the delivery scene. Awake publishes the object as a static Instance, and bags use it to
 * reach the Interface. Each frame drives a MoveSelectable<Bag> whose press, drag, release and
 * double-click handlers are wired in InitMoveSelectable. Pressing takes a bag off the transporter.
 * Releasing asks the Interface whether a family member accepts the bag: if not, the bag goes back
 * on the belt; if so, the game is won once every member has a bag. A double-click flies a marked
 * bag to its owner and then runs the same release logic.
 */
using System.Collections;
using System.Diagnostics;
using Assets._Scripts.Games.G1Sort;

namespace Assets._Scripts.Games.G6Delivery
{
    using System;
    using System.Linq;
    using All;
    using All.Sound;
    using All.Sounds;
    using DG.Tweening;
    using UnityEngine;
    using Debug = UnityEngine.Debug;
    using Effect = Assets._Scripts.All.Sound.Effect;

    class DeliveryController : MonoBehaviour
    {
        public Interface Interface;
        private MoveSelectable<Bag> _moveBag;
        /// <summary>
        /// Set in Awake and nulled in OnDestroy. Bag.UnSelect reads it, so bags rely on this
        /// controller being in the scene.
        /// </summary>
        public static DeliveryController Instance;

        private void Awake()
        {
            Instance = this;
            InitMoveSelectable();
        }

        private void Start()
        {
            Music.Volume = 0.3f;
            GoogleAnalytics.Instance.LogScreen("G6Delivery");
        }

        public void OnDestroy()
        {
            Instance = null;
        }

        private void Update()
        {
            _moveBag.MoveItem();
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                ManagerGoogle.Instance.ShowFullscreenBanner();
                Application.LoadLevel("Menu");
            }
        }

        private void InitMoveSelectable()
        {
            _moveBag = new MoveSelectable<Bag>();
            _moveBag.OnMouseButtonDown += bag => Interface.Transporter.GetBag(bag);
            // Subtracts 9 from z on every invocation, so the offset accumulates while the handler
            // keeps firing.
            _moveBag.OnMouseButton += bag => bag.transform.position += new Vector3(0, 0, -9);
            // Kept in a local so the double-click path can reuse it after its flight.
            Action<Bag> onMouseButtonUp = bag =>
            {
                Debug.Log("OnMouseButtonUp");
                if (!Interface.CanAddBag(bag))
                {
                    Interface.Transporter.AddBag(bag);
                }
                else
                {
                    Effects.Play(Effect.bag);
                    // Counts the members whose BagIsAdded is set. The win fires only when that
                    // count equals the array length, for example 4 of 4.
                    var count = Interface.EvdavioFamily.Count(member => member.BagIsAdded);
                     if (count == Interface.EvdavioFamily.Length)
                     {
                         Win();
                     }
                }
            };
            _moveBag.OnMouseButtonUp += onMouseButtonUp;
            _moveBag.OnDoubleClick += bag =>
            {
                Debug.Log("OnDoubleClick");
                // Unmarked bags cannot be delivered by double-click. UnSelect returns them to the
                // belt.
                if (bag.Persons == Persons.Null)
                {
                    bag.UnSelect();
                    return;
                }
                // Single throws unless exactly one member has this bag's Persons value.
                var evdavioFamilyMember = Interface.EvdavioFamily.Single(pm => pm.Persons == bag.Persons);
                // Refused if the owner already has a bag, the bag is already flying, or the bag is
                // off the belt. An owner's existing bag gets a short rotation punch as feedback.
                if (evdavioFamilyMember.BagIsAdded || evdavioFamilyMember.Bag != null || bag.IsMove ||
                    !bag.IsInTransporter)
                {
                    if (evdavioFamilyMember.Bag != null)
                        evdavioFamilyMember.Bag.transform.DOPunchRotation(new Vector3(0, 0, 15), 3, 10, 1);
                    bag.UnSelect();
                    return;
                }
                Feature.MoveTowardsTo(bag.transform, evdavioFamilyMember.transform.position, 12, () =>
                {
                    // IsMove is cleared first because Transporter.AddBag ignores moving bags on
                    // the rejected-release path.
                    bag.IsMove = false;
                    onMouseButtonUp(bag);
                });
            };
        }

        private void Win()
        {
            StartCoroutine(_Win());
        }

        private IEnumerator _Win()
        {
            // Loading starts at once, but activation is held back until the voice clip's duration,
            // returned by PlaySomeOf, has passed.
            var ao = Application.LoadLevelAsync("airport_arrival");
            ao.allowSceneActivation = false;
            yield return
                new WaitForSeconds(VoiceController.PlaySomeOf(Voices.ppWeWillHaveTheBestHoliday,
                    Voices.ppTheSeaAndTheSunAreWaitingForUs, Voices.ppBaggadgeIsOk));
            ManagerGoogle.Instance.ShowFullscreenBanner();
            ao.allowSceneActivation = true;
        }

        public void Menu()
        {
            ManagerGoogle.Instance.ShowFullscreenBanner();
            Application.LoadLevel("Menu");
        }
    }
}
