/*
 * Plays the Menu scene and checks its logged lines. They cover the intro, the dialogs that keep
 * Play from loading LivingRoom, the rate and exit flows, the purchase that removes ads, and the
 * exit text in each language.
 */
using Assets._Scripts.All;
using Host;
using OnePF;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class MenuTests
    {
        [Fact]
        public void IntroThenDialogsBlockTheButtonsUntilClosedAndPlayLoadsLivingRoom()
        {
            Play.Scene("Menu", "wait 20", "look", "click Play");
            Assert.True(Play.Saw("[anim] Henry run"));
            Assert.True(Play.Saw("[analytics] Menu"));
            Assert.True(Play.Saw("[push] New Message!"));
            Assert.True(Play.Saw("[sound] jet"));
            Assert.True(Play.Saw("[look] Center (0.00, 2.00) Center"));
            Assert.True(Play.Saw("[look] RateText (0.00, 0.00) \"Do you like the game? Rate it!\""));
            // With the rate text on screen, clicking Play must not load LivingRoom.
            Assert.False(Play.Saw("[scene] LivingRoom"));

            Commands.Execute("click Close", "click Site", "key Escape", "click Play");
            Assert.True(Play.Saw("[url] market://search?q=pub:Example+Studio"));
            // Play stays refused after Close, Site and Escape; only after Cancel below does it
            // load LivingRoom.
            Assert.False(Play.Saw("[scene] LivingRoom"));

            Commands.Execute("click Cancel", "click Play");
            Assert.True(Play.Saw("[sound] start_button"));
            Assert.True(Play.Saw("[scene] LivingRoom"));
            Play.NoExceptions();
        }

        [Fact]
        public void RateRemembersTheStoreVisitAndOkQuits()
        {
            Play.Scene("Menu", "click Rate", "click RateNow", "wait 12", "look", "click Exit", "click OK");
            Assert.True(Play.Saw("[url] market://details?id=YOUR_BUNDLE_ID"));
            // Sees matches by prefix, so no RateText look line of any content may appear after the
            // store visit.
            Assert.False(Play.Sees("[look] RateText"));
            Assert.True(Play.Saw("[quit]"));
        }

        [Fact]
        public void PurchaseUnpaidKeepsTheButtonAndPaidRemovesItAndTheAds()
        {
            Play.Scene("Menu", "click Purchase", "click Purchase", "look");
            Assert.True(Play.Saw("purchaseFailedEvent: not paid"));
            Assert.True(Play.Sees("[look] Purchase"));

            // Clearing the log makes the checks below see only what follows the paid purchase.
            UnityStub.Engine.Lines.Clear();
            OpenIAB.SetPaidForTest(true);
            try
            {
                Commands.Execute("click Purchase", "click Play", "click Menu", "wait 1", "look");
            }
            finally
            {
                // The paid setting outlives this test, so it is reset even when a command throws,
                // which keeps later tests unpaid.
                OpenIAB.SetPaidForTest(false);
            }
            Assert.Equal(1, PlayerPrefs.GetInt("admob"));
            Assert.True(Play.Saw("[scene] Menu"));
            Assert.False(Play.Saw("[ad] fullscreen banner"));
            Assert.False(Play.Sees("[look] Purchase"));
        }

        [Fact]
        public void ExitTextFollowsTheLanguage()
        {
            Play.Scene("Menu");
            Localization.Local = Local.FRA;
            Localization.Local = Local.RUS;
            Localization.Local = Local.ENG;
            Assert.True(Play.Saw("[text] ExitText: Sortie?"));
            Assert.True(Play.Saw("[text] ExitText: Выйти?"));
            Assert.True(Play.Saw("[text] ExitText: Exit?"));

            Commands.Execute("click Play", "click Menu", "wait 1");
            Localization.Local = Local.FRA;
            Localization.Local = Local.ENG;
            // Exactly two French lines, one per visit, show that after coming back to Menu one
            // ExitText follows the language again.
            Assert.Equal(2, Play.Count("[text] ExitText: Sortie?"));
        }
    }
}
