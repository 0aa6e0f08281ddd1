/*
 * Plays the X-ray scene for four rounds, dragging each item laid out back into the bag, and checks
 * the logged sounds, the bug's animations and the move to airport_dep. A second test drops an item
 * off the bag and expects it to be sent back.
 */
using System.Linq;
using Assets._Scripts.All;
using Assets._Scripts.Games.G1Sort;
using Host;
using UnityStub;
using Xunit;

namespace Tests
{
    public class CustomsTests
    {
        [Fact]
        public void FourBagsArePackedBackTheLastOneHidesTheBugAndAirportFollows()
        {
            CrossSerings.CrossBags.Clear();
            Play.Scene("X-ray");
            for (var quest = 1; quest <= 4; quest++)
            {
                WaitForItems();
                if (quest == 4)
                {
                    Commands.Execute("wait 0.2", "click Bug");
                    Assert.True(Play.Saw("[anim] Bug bug_upside_down"));
                }
                // Every item found on screen goes into the bag; after round n the transporter
                // sound must have been logged n times.
                foreach (var item in LaidOut()) Commands.Execute("drag " + item + " Bag");
                Assert.Equal(quest, Play.Count("[sound] transporter_loop"));
            }
            Commands.Execute("wait 6", "look");
            Assert.Equal(4, Play.Count("[sound] scaner_on"));
            Assert.True(Play.Saw("[anim] Bug bug_walk"));
            Assert.True(Play.Saw("[scene] airport_dep"));
            Play.NoExceptions();
        }

        [Fact]
        public void ItemDroppedOffTheBagGoesBackAndMenuLeaves()
        {
            CrossSerings.CrossBags.Clear();
            for (var person = 0; person < 4; person++) CrossSerings.CrossBags.InitBagShape((Persons) person).Items.Add(Items.Passports);
            Play.Scene("X-ray");
            WaitForItems();
            Commands.Execute("drag Passports 3 3", "wait 3", "look");
            Assert.True(Play.Saw("[sound] back_bag"));
            Assert.True(Play.Saw("[look] Passports(Clone) (-5.00, 2.50) Passports"));
            Commands.Execute("click Menu");
            Assert.True(Play.Saw("[scene] Menu"));
        }

        private static void WaitForItems()
        {
            // Polls at most 40 times, 0.25 s apart, which is 10 s of game time, and stops early
            // once any item is on screen; it does not fail by itself.
            for (var i = 0; i < 40 && !LaidOut().Any(); i++) Commands.Execute("wait 0.25");
        }

        private static string[] LaidOut()
        {
            // Clone suffixes are stripped, so "Passports(Clone)" is addressed as "Passports".
            return Engine.Active().Where(g => g.GetComponent<Item>() != null).Select(g => g.name.Replace("(Clone)", string.Empty)).ToArray();
        }
    }
}
