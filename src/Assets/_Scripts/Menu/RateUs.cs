/*
 * A rate prompt shown through the base Panel. ShowRateWithDelay waits Delay seconds before showing
 * it. Both that path and ShowRate(false) skip players whose PlayerPrefs "RateUs" value is 1. The
 * rate button opens the store URL, sets that value and closes. Closing hides the panel and raises
 * OnClose. The buttons respond only after Start has subscribed the handlers.
 */
using System;
using System.Collections;
using Assets._Scripts.All;
using UnityEngine;
using UnityEngine.UI;

namespace Assets._Scripts.Menu
{
    /// <summary>
    /// The rate dialog: its rate button opens the store page and remembers it, its close button
    /// closes; both raise OnClose.
    /// </summary>
    class RateUs : All.Abstract.Panel
    {
        private const string RatedKey = "RateUs";
        private const string StoreUrl = "market://details?id=YOUR_BUNDLE_ID";

        public static RateUs Instance;
        public Text Text;
        public All.Button RateButton;
        public All.Button CloseButton;
        public float Delay = 5;

        public event Action OnClose;

        private void Awake()
        {
            Instance = this;
        }

        protected override void Start()
        {
            base.Start();
            RateButton.OnClick += Rate;
            CloseButton.OnClick += Close;
        }

        public void Init(Local local)
        {
            Text.text = local == Local.RUS ? "Вам нравится игра? Оцените её!" : "Do you like the game? Rate it!";
        }

        public void ShowRateWithDelay()
        {
            // Checked here as well, so no coroutine starts for a player who has already rated;
            // ShowRate checks again after the wait.
            if (PlayerPrefs.GetInt(RatedKey) == 1) return;
            StartCoroutine(_ShowRate());
        }

        public void ShowRate(bool evenIfRated)
        {
            if (!evenIfRated && PlayerPrefs.GetInt(RatedKey) == 1) return;
            ShowPanel();
        }

        private IEnumerator _ShowRate()
        {
            yield return new WaitForSeconds(Delay);
            ShowRate(false);
        }

        private void Rate()
        {
            Application.OpenURL(StoreUrl);
            // The flag is written before Close, so OnClose listeners already see it set.
            PlayerPrefs.SetInt(RatedKey, 1);
            Close();
        }

        private void Close()
        {
            HidePanel();
            if (OnClose != null) OnClose();
        }
    }
}
