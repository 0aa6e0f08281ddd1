/*
 * Preloads the X-ray scene in the background without activating it. It lets the scene switch in
 * when Escape is pressed or on the fourth mouse click, showing a fullscreen banner first.
 */
using Assets._Scripts.All;
using Assets._Scripts.All.Sounds;
using Assets._Scripts.Games.G1Sort;
using Assets._Scripts.Games.G3Customs;
using UnityEngine;

namespace Assets._Scripts.Games.G2GotoAirpotr
{
    class AirportController : MonoBehaviour
    {
        private AsyncOperation _asyncOperation;
        private int _count;

        private void Start()
        {
            _asyncOperation = Application.LoadLevelAsync("X-ray");
            _asyncOperation.allowSceneActivation = false;

			GoogleAnalytics.Instance.LogScreen("G2GotoAirpotr");
        }

        public void LoadLevel()
        {
            ManagerGoogle.Instance.ShowFullscreenBanner();
            _asyncOperation.allowSceneActivation = true;
        }

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                LoadLevel();
            }

            if (!Input.GetMouseButtonDown(0)) return;
            _count++;
            // The test is for exactly 4, so later clicks do not call LoadLevel again, while Escape
            // can call it any number of times.
            if (_count == 4)
                LoadLevel();
        }
    }
}
