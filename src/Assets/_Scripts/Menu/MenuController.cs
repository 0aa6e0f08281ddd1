/*
 * Drives the main menu scene. Start moves the menu pieces off their places and sets the camera far
 * left. It then pans the camera back while the family runs across, and afterwards eases the pieces
 * back to their saved positions and re-enables their animators. The buttons are wired to handlers
 * that play a sound and then load the level, open the rate dialog, open a store search or show the
 * exit panel, and Escape also shows the exit panel. A coroutine replays the jet sound at random
 * intervals, and Instance points to the most recently awakened controller.
 */
using System;
using System.Collections;
using Assets._Scripts.All;
using UnityEngine;
using Button = Assets._Scripts.All.Button;

namespace Assets._Scripts.Menu
{
    class MenuController : MonoBehaviour
    {
        public Interface Interface;

        public static MenuController Instance;
        public float Speed;

        public Button PurchaseButton;
        public AudioSource JetAudioSource;
        public Transform LeftButtons;
        public Animator Right;
        public Animator Center;

        #region Base

        private void Awake()
        {
            Instance = this;
            All.CrossSerings.CrossBags.Clear();
        }

        private void Start()
        {
            // Only Russian is passed through; every other language gets the ENG dialog.
            RateUs.Instance.Init(All.Localization.Local == Local.RUS ? All.Localization.Local : Local.ENG);

            // Any exception from stopping the music is ignored so the rest of Start still runs.
            try
            {
                All.Abstract.SoundController<All.Sounds.Musics>.Stop();
            }
            catch
            {
            }
            PsvPushService.Instance.PSInit("icon_app", "New Message!", String.Empty);

            // Animators are off during the intro so they don't override the scripted position
            // changes; each is re-enabled when its lerp completes.
            Right.enabled = false;
            Center.enabled = false;

            // Final positions are saved before the offsets below so the lerps can return the
            // pieces to them.
            var rightPos = Right.transform.position;
            var leftPos = LeftButtons.position;
            var centerPos = Center.transform.position;
            
            Center.transform.position -= new Vector3(0, 5f);
            Right.transform.position += new Vector3(5f, 0);
            LeftButtons.transform.position -= new Vector3(0, 3f);
            Interface.Camera.transform.position = new Vector3(-25.6f, 0, -10);

            Feature.MoveTowardsTo(Interface.EvdavioFamily, new Vector3(17, Interface.EvdavioFamily.position.y), Speed, null);
            // Every child of EvdavioFamily needs an Animator with a "run" state for this loop.
            for (var i = 0; i < Interface.EvdavioFamily.childCount; i++)
            {
                var animator = Interface.EvdavioFamily.GetChild(i).GetComponent<Animator>();
                animator.Play("run");
            }
            // Camera speed is Speed - Speed / 2.5, which is 60% of Speed; with Speed 10 it is 10 -
            // 4 = 6. The completion callback starts the delayed rate prompt and the return of the
            // menu pieces.
            Feature.MoveTowardsTo(Interface.Camera.transform, new Vector3(0, 0, -10), Speed - Speed / 2.5f, delegate
            {
                RateUs.Instance.ShowRateWithDelay();
                Feature.LerpTo(LeftButtons, leftPos, 3f, 0.002f, null);
                Feature.LerpTo(Right.transform, rightPos, 3f, 0.002f,delegate
                {
                    Right.enabled = true;
                });
                Feature.LerpTo(Center.transform, centerPos, 3f, 0.2f, delegate
                   {
                       Center.enabled = true;
                   });
            });

            PurchaseButton.OnClick += () => { BillingManager.Instance.Purchase("admob"); };
            Interface.PlayButton.OnClick += PlayButton_Click;
            Interface.ExitButton.OnClick += ExitButton_Click;
            Interface.RateButton.OnClick += RateButton_Click;
            Interface.SiteButton.OnClick += SiteButton_Click;

            if (AdmobManager.Instance.isAdvertsDisabled)
                PurchaseButton.gameObject.SetActive(false);

            StartCoroutine(Jet());

            GoogleAnalytics.Instance.LogScreen("Menu");
        }

        IEnumerator Jet()
        {
            // The first play comes after 0–20 s, then it repeats every 10–40 s for as long as the
            // coroutine runs.
            yield return new WaitForSeconds(UnityEngine.Random.Range(0f, 20f));
            JetAudioSource.Play();
            while (true)
            {
                yield return new WaitForSeconds(UnityEngine.Random.Range(10f, 40f));
                JetAudioSource.Play();
            }
        }

        private void Update()
        {
            // On Android, Unity reports the back key as Escape, so it also opens the exit panel.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                ExitButton_Click();
            }
        }

        #endregion

        #region Click

        public void PlayButton_Click()
        {
            All.Sound.Effects.Play(All.Sound.Effect.start_button);
            Application.LoadLevel("LivingRoom");
        }

        public void RateButton_Click()
        {
            All.Sound.Effects.Play(All.Sound.Effect.other_button);
            print(1);
            RateUs.Instance.ShowRate(true);
        }

        public void SiteButton_Click()
        {
            All.Sound.Effects.Play(All.Sound.Effect.other_button);
            print(2);
            Application.OpenURL("market://search?q=pub:Example+Studio");
        }

        public void ExitButton_Click()
        {
            All.Sound.Effects.Play(All.Sound.Effect.other_button);
            Interface.ExitPanel.ShowPanel();
        }


        /// <summary>
        /// Public hook for hiding the purchase button from outside Start.
        /// </summary>
        public void DisablePurchaseButton()
        {
            PurchaseButton.gameObject.SetActive(false);
        }
        #endregion
    }
}
