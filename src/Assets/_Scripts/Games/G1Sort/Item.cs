/*
 * A draggable item that grows slightly while selected, shrinks back when released, and glides to a
 * given position with its collider off. In the LivingRoom scene it also speaks a hint naming its
 * owner. Select and UnSelect share one coroutine handle, so only one scale change runs at a time.
 * Both aim at scales captured in Start, so Start must run before either is called.
 */
using System;
using System.Collections;
using Assets._Scripts.All.Abstract.Interfaces;
using Assets._Scripts.All.Sound;
using Assets._Scripts.All.Sounds;
using UnityEngine;

namespace Assets._Scripts.Games.G1Sort
{
    public class Item : MonoBehaviour, ISelectable
    {
        /// <summary>
        /// Owner whose bag should take this item; the sorting game's hint finds the bag whose
        /// Person equals this.
        /// </summary>
        public Persons TargetPerson;
        public Items ThisItem;
        /// <summary>
        /// Read by the sorting game's hint to skip items already placed.
        /// </summary>
        public bool IsInBag;

        /// <summary>
        /// Lerp factor per second for both scaling and moving; at 4 and 60 frames per second, each
        /// frame closes about 6.7% of the remaining gap.
        /// </summary>
        public float Speed = 4;

        private BoxCollider _itemCollider;
        /// <summary>
        /// A tenth of the starting scale, so a selected item is 10% larger; a starting scale of 2
        /// gives a selected scale of 2.2.
        /// </summary>
        private Vector3 _deltaScale;
        private Vector3 _scale;
        private Coroutine _scaling;

        public Bounds Bounds
        {
            // Fetches the SpriteRenderer on every call and returns its world-space bounds.
            get { return GetComponent<SpriteRenderer>().bounds; }
        }

        private void Start()
        {
            _deltaScale = transform.localScale * 0.1f;
            _scale = transform.localScale;
            _itemCollider = GetComponent<BoxCollider>();
        }

        public void Select()
        {
            Effects.Play(Effect.tap_bag);
            if (_scaling != null) StopCoroutine(_scaling);
            _scaling = StartCoroutine(_Select());
            // The tap effect plays in every scene, but the spoken hint only in LivingRoom.
            if (Application.loadedLevelName == "LivingRoom")
                PlayVoice();
        }

        private IEnumerator _Select()
        {
            // The target is taken from the starting scale, and a select or unselect stops the one
            // still running, so a quick tap cannot make the two fight or drift.
            var targetScale = _scale + _deltaScale;
            // Lerp only approaches the target, so the loop stops within 0.01 of it and the next
            // step snaps it exactly.
            while (Vector3.Distance(transform.localScale, targetScale) > 0.01f)
            {
                transform.localScale = Vector3.Lerp(transform.localScale, targetScale, Speed * Time.deltaTime);
                yield return null;
            }

            transform.localScale = targetScale;
        }

        public void UnSelect()
        {
            // Unlike Select, any exception from stopping or starting the coroutine is swallowed,
            // so UnSelect never passes an error to its caller.
            try
            {
                if (_scaling != null) StopCoroutine(_scaling);
                _scaling = StartCoroutine(_UnSelect());
            }
            catch{}
            
        }

        private IEnumerator _UnSelect()
        {
            var targetScale = _scale;
            while (Vector3.Distance(transform.localScale, targetScale) > 0.01f)
            {
                transform.localScale = Vector3.Lerp(transform.localScale, targetScale, Speed * Time.deltaTime);
                yield return null;
            }

            transform.localScale = targetScale;
        }

        public void GoTo(Vector3 position)
        {
            // Each call starts its own coroutine and keeps no handle to it, so an earlier glide is
            // not stopped.
            StartCoroutine(_GoTo(position));
        }

        private IEnumerator _GoTo(Vector3 position)
        {
            // The collider stays off for the whole glide and is turned back on only after the
            // final snap to the exact position.
            _itemCollider.enabled = false;

            while (Vector3.Distance(transform.position, position) > 0.01f)
            {
                transform.position = Vector3.Lerp(transform.position, position, Speed * Time.deltaTime);
                yield return null;
            }

            transform.position = position;
            _itemCollider.enabled = true;
        }

        /// <summary>
        /// Maps each item to its owner's hint line; an item with no case throws
        /// ArgumentOutOfRangeException, which escapes from Select.
        /// </summary>
        private void PlayVoice()
        {
            Voices voice;
            
            switch (ThisItem)
            {
                case Items.Glasses:voice = Voices.ppPutTheSunglassesInDadBag;break;
                case Items.Newspaper:voice = Voices.ppThisIsDadNewspaper;break;
                case Items.Camera:voice = Voices.ppCameraTakesDad;break;
                case Items.AlarmClock:voice = Voices.ppThisIsDadAlarmClock;break;
                case Items.Costume:voice = Voices.ppPutTheSuitInDadBag;break;
                case Items.Passports:voice = Voices.ppPassportsTakesDad;break;
                case Items.Flashlight:voice = Voices.ppThisIsDadFlashlight;break;
                case Items.Thongs:voice = Voices.ppPutTheFlipFlopsInDadBag;break;
                case Items.Dress:voice = Voices.ppThisIsMotherDress;break;
                case Items.Hat:voice = Voices.ppThisIsMotherHat;break;
                case Items.Shoes:voice = Voices.ppPutTheShoesInMotherBag;break;
                case Items.Necklace:voice = Voices.ppPutTheNecklaceInMotherBag;break;
                case Items.Handbag:voice = Voices.ppThisIsMotherHandbag;break;
                case Items.Towel:voice = Voices.ppPutTheTowelInMotherBag;break;
                case Items.Binoculars:voice = Voices.ppBinocularsTakesMom;break;
                case Items.Laptop:voice = Voices.ppLaptopTakesMom;break;
                case Items.Umbrella:voice = Voices.ppItIsEvdavioUmbrella;break;
                case Items.Bear:voice = Voices.ppPutTheBearInEvdavioBag;break;
                case Items.SwimmingSuit:voice = Voices.ppPutSwimsuitInEvdavioBag;break;
                case Items.Circle:voice = Voices.ppRubberRingTakesEvdavio;break;
                case Items.Panama:voice = Voices.ppItIsEvdavioPanama;break;
                case Items.Ball:voice = Voices.ppBallTakesEvdavio;break;
                case Items.Phone:voice = Voices.ppThisIsEvdavioPhone;break;
                case Items.Markers:voice = Voices.ppPutTheColoringPensInEvdavioBag;break;
                case Items.Ship:voice = Voices.ppThisIsJeeShip;break;
                case Items.Notebook:voice = Voices.ppThisIsJeeNotebook;break;
                case Items.Bucket:voice = Voices.ppPutTheBucketInJeeBag;break;
                case Items.Shovel:voice = Voices.ppPutTheShovelInJeeBag;break;
                case Items.Dinosaur:voice = Voices.ppThisIsJeeDinosaur;break;
                case Items.Earplugs:voice = Voices.ppWateringCanTakesJee;break;
                case Items.Shorts:voice = Voices.ppShortsTakesJee;break;
                case Items.Car:voice = Voices.ppPutTheToyCarInJeeBag;break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            VoiceController.Play(voice);
        }
    }
}
