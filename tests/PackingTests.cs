/*
 * Plays the LivingRoom packing, where each item has to go into its owner's bag, and checks the
 * logged lines and the bag contents kept in CrossSerings. It also checks the timing of the idle
 * hint, the Intro fade and the road-trip taps.
 */
using System.Linq;
using Assets._Scripts.All;
using Assets._Scripts.Games.G1Sort;
using Host;
using Xunit;

namespace Tests
{
    public class PackingTests
    {
        [Fact]
        public void EachBagTakesOnlyItsOwnersItemsAndAllPackedDrivesOff()
        {
            Play.Scene("LivingRoom", "drag Glasses BagMother", "drag Hat 0 0", "wait 2", "look");
            // A wrong bag and an empty spot both send the item back to where it started, and no
            // bag sound plays.
            Assert.True(Play.Saw("[look] Glasses (-7.00, 2.50) Glasses"));
            Assert.True(Play.Saw("[look] Hat (-1.00, 2.50) Hat"));
            Assert.False(Play.Saw("[sound] bag"));

            Commands.Execute("drag Glasses BagFather", "drag Camera BagFather", "drag Dress BagMother", "drag Hat BagMother",
                "drag Ball BagEvdavio", "drag Bear BagEvdavio", "drag Ship BagHenry");
            // Seven correct drags give seven bag sounds, but with the Car still unpacked nobody
            // leaves yet.
            Assert.Equal(7, Play.Count("[sound] bag"));
            Assert.False(Play.Saw("[anim] Father leaving_the_room"));

            Commands.Execute("drag Car BagHenry", "wait 4");
            Assert.True(Play.Saw("[anim] Mother leaving_the_room 1"));
            Assert.True(Play.Saw("[scene] roadtripin"));
            Assert.True(Play.Saw("[anim] Car car_idle"));
            // Henry's bag keeps its items in packing order, Ship before Car.
            Assert.Equal(new[] {Items.Ship, Items.Car}, CrossSerings.CrossBags.GetBagShape(Persons.Henry).Items);
            Assert.Equal("BagMother", CrossSerings.CrossBags.GetBagShape(Persons.Mother).Sprite.name);
            Play.NoExceptions();
        }

        [Fact]
        public void IdlePlayerGetsAHintAndMenuLeaves()
        {
            // The hint sound must not come within 8 s of idling, but it must come by 10 s.
            Play.Scene("LivingRoom", "wait 8");
            Assert.False(Play.Saw("[sound] win_scaner"));
            Commands.Execute("wait 2");
            Assert.True(Play.Saw("[sound] win_scaner"));
            Commands.Execute("click Menu");
            Assert.True(Play.Saw("[scene] Menu"));
        }

        [Fact]
        public void IntroFadesOutAndInThenLoadsG1()
        {
            Play.Scene("Intro", "wait 1");
            Assert.False(Play.Saw("[scene] G1"));
            Commands.Execute("wait 2");
            Assert.True(Play.Saw("[scene] G1"));
        }

        [Fact]
        public void RoadTripGoesToXRayOnTheFourthTap()
        {
            // Three taps and a wait are not enough; the fourth tap shows the fullscreen ad and
            // loads X-ray.
            Play.Scene("roadtripin", "click 0 0", "click 0 0", "click 0 0", "wait 1");
            Assert.False(Play.Saw("[scene] X-ray"));
            Commands.Execute("click 0 0");
            Assert.True(Play.Saw("[ad] fullscreen banner"));
            Assert.True(Play.Saw("[scene] X-ray"));
        }
    }
}
