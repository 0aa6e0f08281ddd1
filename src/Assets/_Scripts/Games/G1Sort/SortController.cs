/*
 * Runs the sorting game. Items are dragged with a MoveSelectable and dropped into a matching bag
 * or sent back. A hint plays at intervals, and the game moves to the next scene once every item is
 * bagged. The shared _time holds the next hint moment: pressing on an item sets it to
 * float.MaxValue so no hint fires during a drag, and releasing restarts the DeltaTime countdown.
 */
using Assets._Scripts.All;
using Assets._Scripts.All.Sound;
using Assets._Scripts.All.Sounds;
using DG.Tweening;
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using Effect = Assets._Scripts.All.Sound.Effect;

namespace Assets._Scripts.Games.G1Sort
{
    class SortController : MonoBehaviour
    {
        public Interface Interface;

        private MoveSelectable<Item> _moveItem;
        /// <summary>
        /// Where the dragged item was picked up, so a rejected drop can send it back there.
        /// </summary>
        private Vector3 _pos;
        private float _time;
        public AudioClip MusicClip;
        public float DeltaTime;
        /// <summary>
        /// Once set, Update stops giving hints.
        /// </summary>
        private bool _win;

        public void Start()
        {
            Music.Play(MusicClip);
            Music.Volume = 1;

            _time = Time.time + DeltaTime;

            _moveItem = new MoveSelectable<Item>();
            _moveItem.OnMouseButtonDown += item =>
                {
                    _pos = item.transform.position;
                    _time = float.MaxValue;
                };

            _moveItem.OnMouseButtonUp += item =>
                {
                    _time = Time.time + DeltaTime;
                    if (!Interface.Bags.AddItem(item))
                        item.GoTo(_pos);
                    else
                    {
                        Effects.Play(Effect.bag);
                        // An accepted item is hidden and its collider turned off rather than
                        // destroyed.
                        item.gameObject.GetComponent<SpriteRenderer>().enabled = false;
                        item.gameObject.GetComponent<BoxCollider>().enabled = false;

                        // Win fires once every item is in a bag.
                        if (Interface.ItemSelector.IsAllInBag)
                            Win();
                    }
                };

            VoiceController.Play(Voices.ppAtFirstItIsNecessary);

            GoogleAnalytics.Instance.LogScreen("G1Sort");
        }

        private void Update()
        {
            _moveItem.MoveItem();

            // With DeltaTime 10, a hint fires 10 seconds after start or after the last release,
            // then every 10 seconds while nothing is dragged.
            if (_time < Time.time && !_win)
            {
                _time = Time.time + DeltaTime;

                Help();
            }

            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Application.LoadLevel("Menu");
            }
        }

        /// <summary>
        /// Needs at least one unbagged item and exactly one bag whose Person matches, or the
        /// indexing or Single throws.
        /// </summary>
        private void Help()
        {
            Effects.Play(Effect.win_scaner);
            var items =
                Interface.ItemSelector.Items.Where(item => !item.IsInBag).ToList();
            items.Shuffle();

            var tItem = items[0];
            var tBag = Interface.Bags.BagList.Single(bag => bag.Person == tItem.TargetPerson);

            tItem.transform.DOPunchScale(new Vector3(0.2f, 0.2f), 3, 10);
            tBag.transform.DOPunchRotation(new Vector3(0, 0, 15), 3, 10);
        }

        private void Win()
        {
            _win = true;
            StartCoroutine(_Win());
        }

        /// <summary>
        /// Plays a closing line, waits a second, starts the leaving animations with greetings, then
        /// after 2.5 more seconds shows a fullscreen banner and loads roadtripin.
        /// </summary>
        private IEnumerator _Win()
        {
            VoiceController.PlaySomeOf(Voices.ppAllThingsCollected,
                                       Voices.ppItIsSoFunnyToPrepareToTravel,
                                       Voices.ppTheGreatAdventureIsWaitingForUs);
            yield return new WaitForSeconds(1);

            Interface.OnWin();

            VoiceController.PlaySetAtOneTime(Voices.dpAhoy,
                                             Voices.dpWow,
                                             Voices.ppAhoy);
            yield return new WaitForSeconds(2.5f);

            ManagerGoogle.Instance.ShowFullscreenBanner();
            Application.LoadLevel("roadtripin");
        }

        public void Menu()
        {
            ManagerGoogle.Instance.ShowFullscreenBanner();
            Application.LoadLevel("Menu");
        }
    }
}
