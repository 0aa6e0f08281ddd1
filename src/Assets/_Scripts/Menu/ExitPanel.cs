/*
 * Confirmation panel that asks whether to quit. OK quits the application and Cancel hides the
 * panel, and both play a button sound. While this panel or the rate dialog is open, the colliders
 * under Buttons are disabled so those buttons can't be clicked, and closing or hiding re-enables
 * them. The prompt text follows the current language and is redone on each localization change
 * until the panel is destroyed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Assets._Scripts.Menu
{
    class ExitPanel : All.Abstract.Panel
    {
        public All.Button OkButton;
        public All.Button CancelButton;
        public Text Text;
        public Transform Buttons;

        protected override void Start()
        {
            base.Start();
            RateUs.Instance.OnOpen += () => { ButtonEnabled(false); };
            RateUs.Instance.OnClose += () => { ButtonEnabled(true); };
            OnOpen += ()=> { ButtonEnabled(false); };
            OnHide += () => { ButtonEnabled(true); };

            OkButton.OnClick += Application.Quit;
            CancelButton.OnClick += HidePanel;

            OkButton.OnClick += () => { All.Sound.Effects.Play(All.Sound.Effect.other_button); };
            CancelButton.OnClick += () => { All.Sound.Effects.Play(All.Sound.Effect.other_button); };

            // Applies the current language immediately rather than waiting for a change event.
            LocalizeText(All.Localization.Local);

            All.Localization.OnLocalizationChange += LocalizeText;
        }

        private void OnDestroy()
        {
            // Unsubscribes so the event on the Localization type stops calling LocalizeText on a
            // destroyed panel.
            All.Localization.OnLocalizationChange -= LocalizeText;
        }

        private void LocalizeText(All.Local local)
        {
            var str = String.Empty;

            // Languages without a case, for example GER, fall back to "Exit", and a question mark
            // is appended afterwards.
            switch (local)
            {
                case All.Local.ISP:
                    str = "Salida";
                    break;
                case All.Local.PORT:
                    str = "Saída";
                    break;
                case All.Local.RUS:
                    str = "Выйти";
                    break;
                case All.Local.FRA:
                    str = "Sortie";
                    break;
                default:
                    str = "Exit";
                    break;
            }
            Text.text = str + "?";
        }

        private void ButtonEnabled(bool enable)
        {
            // Applies the delegate through Feature.RecursivelyAction to the transforms under
            // Buttons; transforms that lack a BoxCollider2D are skipped.
            All.Feature.RecursivelyAction(Buttons, delegate(Transform transformButton)
            {
                var coll = transformButton.GetComponent<BoxCollider2D>();
          
                if (coll)
                {
                    coll.enabled = enable;
                }
            });
        }
    }
}
