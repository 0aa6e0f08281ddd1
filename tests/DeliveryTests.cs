/*
 * Plays the departure belt and the arrival scene. Bags are dragged or double-clicked onto family
 * members and belt timings are shortened, while the city and Lottery steps are checked from logged
 * lines. Free polls until a bag of a given person can be caught, and Where turns its position into
 * drag coordinates, so most steps pair the two.
 */
using System;
using System.Globalization;
using System.Linq;
using Assets._Scripts.All;
using Assets._Scripts.Games.G1Sort;
using Host;
using UnityEngine;
using UnityStub;
using Xunit;
using Bag = Assets._Scripts.Games.G6Delivery.Bag;
using EvdavioFamilyMember = Assets._Scripts.Games.G6Delivery.EvdavioFamilyMember;

namespace Tests
{
    public class DeliveryTests
    {
        [Fact]
        public void BagsGoOnlyToTheirOwnersAndAllFourLeadToTheArrival()
        {
            Play.Scene("airport_dep");
            Commands.Execute("drag " + Where(Free(Persons.Father)) + " Mother", "wait 0.1");
            Assert.True(Play.Saw("[sound] wrong"));
            // A bag dragged onto the wrong person must stay on the transporter.
            Assert.True(Free(Persons.Father).GetComponent<Bag>().IsInTransporter);

            // Waits up to 240 × 0.25 s, one minute of game time, for Henry's grab animation before
            // packing starts.
            for (var i = 0; i < 240 && !Play.Saw("[anim] Henry take_bag"); i++) Commands.Execute("wait 0.25");
            Assert.True(Play.Saw("[anim] Henry take_bag"));
            foreach (var person in new[] {Persons.Father, Persons.Mother, Persons.Evdavio, Persons.Henry})
            {
                // Henry (whose grab is taken back) or the panda may grab a bag at any moment, so a drag they spoil is tried again.
                var member = Engine.Find(person.ToString()).GetComponent<EvdavioFamilyMember>();
                for (var tries = 0; tries < 5 && !member.BagIsAdded; tries++)
                {
                    // If the member already holds a bag that is not counted as added, that bag is
                    // first pulled down to (0, -2) to free them.
                    if (member.Bag != null) Commands.Execute("wait 0.5", "drag " + Where(member.Bag.gameObject) + " 0 -2");
                    Commands.Execute("drag " + Where(Free(person)) + " " + person, "wait 0.5");
                }
            }
            Assert.Equal(4, Play.Count("[sound] bag"));
            Commands.Execute("wait 1");
            Assert.True(Play.Saw("[scene] airport_arrival"));
            Play.NoExceptions();
        }

        [Fact]
        public void DoubleClickSendsABagToItsOwnerAndMenuLeaves()
        {
            Play.Scene("airport_dep");
            var bag = Free(Persons.Evdavio);
            Commands.Execute("look");
            // The cast to Vector2 drops z, so the position prints in the two-coordinate form that
            // the look line uses.
            Assert.True(Play.Saw("[look] Mark2 " + (Vector2) bag.transform.position + " MarkEvdavio"));
            Commands.Execute("click Mark2", "click Mark2", "wait 2");
            Assert.True(Play.Saw("[sound] bag"));
            Assert.Equal("Evdavio", bag.transform.parent.name);
            var held = bag.transform.position;
            Commands.Execute("wait 60");
            // Once handed over, the bag must not move at all over a further 60 s.
            Assert.Equal(held, bag.transform.position);
            Commands.Execute("click Menu");
            Assert.True(Play.Saw("[scene] Menu"));
        }

        [Fact]
        public void BagsOnAShortBeltStopAtEachCornerAndComeAroundAgain()
        {
            Play.Scene("airport_dep");
            var bags = Engine.Active().Select(g => g.GetComponent<Bag>()).Where(b => b != null).ToList();
            for (var i = 0; i < bags.Count; i++)
            {
                // Even bags get a short TimeLength and odd bags a short TimeDiametr, so both
                // timings are tried; after 75 s every bag must still lie between y -3 and 5.2.
                if (i % 2 == 0) bags[i].TimeLength = 0.29f;
                else bags[i].TimeDiametr = 0.29f;
            }
            Commands.Execute("wait 75");
            Assert.All(bags, b => Assert.InRange(b.transform.position.y, -3f, 5.2f));
            Play.NoExceptions();
        }

        [Fact]
        public void ArrivalPicksACityAndLoadsTheLotteryUnlessThePlayerLeft()
        {
            // An undefined Citye is stored first, so the check after 3 s shows that the scene
            // picked a defined one.
            CrossSerings.City = (Citye) 99;
            Play.Scene("airport_arrival", "wait 3");
            Assert.True(Enum.IsDefined(typeof(Citye), CrossSerings.City));
            Assert.False(Play.Saw("[scene] Lottery"));
            Commands.Execute("wait 3");
            Assert.True(Play.Saw("[anim] Father ticket"));
            Assert.True(Play.Saw("[scene] Lottery"));
            Play.NoExceptions();

            // Leaving for Menu at 3.5 s still plays the ticket animation, but it must keep the
            // Lottery from loading.
            Play.Scene("airport_arrival", "wait 3.5", "click Menu", "wait 3");
            Assert.True(Play.Saw("[anim] Father ticket"));
            Assert.True(Play.Saw("[scene] Menu"));
            Assert.False(Play.Saw("[scene] Lottery"));
        }

        private static GameObject Free(Persons person)
        {
            // A bag counts as free once it is active, belongs to the person, has an enabled
            // BoxCollider, is not moving and sits below y 4.4. Polling lasts up to 60 s of game
            // time before it throws.
            for (var i = 0; i < 240; i++)
            {
                var free = Engine.Active().FirstOrDefault(g => g.GetComponent<Bag>() != null && g.GetComponent<Bag>().Persons == person &&
                    g.GetComponent<BoxCollider>() != null && g.GetComponent<BoxCollider>().enabled && !g.GetComponent<Bag>().IsMove &&
                    g.transform.position.y < 4.4f);
                if (free != null) return free;
                Commands.Execute("wait 0.25");
            }
            throw new InvalidOperationException("no free bag of " + person);
        }

        private static string Where(GameObject bag)
        {
            var p = bag.transform.position;
            // Invariant culture keeps the decimal point, so a bag at (1.5, -2) gives "1.5 -2".
            return p.x.ToString(CultureInfo.InvariantCulture) + " " + p.y.ToString(CultureInfo.InvariantCulture);
        }
    }
}
