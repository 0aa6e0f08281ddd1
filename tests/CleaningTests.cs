/*
 * Plays the Cleaning scene through the host with typed drags, clicks and waits, then checks the
 * lines the engine logged. Swipes raise the cleaned share until the dust fades and LivingRoom
 * loads. Cleaned reads that share back from the bare number lines. Next, Exit and Menu leave the
 * scene early, and a preset level count must still hold after a second load.
 */
using System;
using System.Globalization;
using Assets._Scripts.All;
using Host;
using UnityEngine;
using UnityStub;
using Xunit;

namespace Tests
{
    public class CleaningTests
    {
        [Fact]
        public void WipingEightyPercentRevealsTheCityAndLoadsLivingRoom()
        {
            CrossSerings.City = Citye.Sri_Lanka;
            Play.Scene("Cleaning", "wait 1", "drag -3 0.8 3 0.8", "wait 3", "look");
            Assert.True(Play.Saw("[text] CityName: Sri Lanka"));
            Assert.True(Play.Saw("[look] City (0.00, 0.00) Sri_Lanka"));
            // One full-width swipe at a single height must clean between 30% and 50%, which is
            // still short of what loads LivingRoom.
            Assert.InRange(Cleaned(), 0.3f, 0.5f);
            Assert.False(Play.Saw("[scene] LivingRoom"));

            // Execute goes on in the running scene, so these two lower swipes add to the first
            // one.
            Commands.Execute("drag -3 -0.2 3 -0.2", "drag -3 -0.8 3 -0.8", "wait 1", "look");
            Assert.True(Cleaned() >= 0.8f);
            Assert.True(Play.Saw("[look] Dust (0.00, 0.00) Dust alpha 0.00"));
            Commands.Execute("wait 1");
            Assert.True(Play.Saw("[scene] LivingRoom"));
            Play.NoExceptions();
        }

        [Fact]
        public void NextRevealsMenuAndTheExitColliderLeave()
        {
            Play.Scene("Cleaning", "click Next", "wait 1.2", "look");
            Assert.True(Play.Saw("[look] Dust (0.00, 0.00) Dust alpha 0.00"));
            Commands.Execute("wait 1");
            Assert.True(Play.Saw("[scene] LivingRoom"));

            Play.Scene("Cleaning", "click Exit");
            Assert.True(Play.Saw("[scene] Menu"));
            Play.Scene("Cleaning", "click Menu");
            Assert.True(Play.Saw("[ad] fullscreen banner"));
            Assert.True(Play.Saw("[scene] Menu"));
        }

        private static float Cleaned()
        {
            // Takes the largest logged line that parses as an invariant-culture number, since
            // tagged lines never parse: with 0.42 and 0.81 logged it returns 0.81, and 0 when no
            // number was logged.
            float share, most = 0;
            foreach (var line in Engine.Lines)
                if (float.TryParse(line, NumberStyles.Float, CultureInfo.InvariantCulture, out share)) most = Math.Max(most, share);
            return most;
        }

        [Fact]
        public void LoadParamsOpenLevelsOnce()
        {
            Cleaning.f_SetLoadParams(3);
            Play.Scene("Cleaning");
            Engine.LoadLevel("Cleaning");
            Engine.Run(1);
            Assert.Equal(3, PlayerPrefs.GetInt("CleaningLevelsOpen"));
        }
    }
}
