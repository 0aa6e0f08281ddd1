/*
 * Plays localized voice clips by enum value. The static constructor builds a map from each
 * `Voices` value to a resource path for the current locale, and rebuilds that map whenever
 * `Localization.OnLocalizationChange` fires. The `Play`, `PlaySet`, `PlaySomeOf` and
 * `PlaySetAtOneTime` wrappers look up the paths and hand them to the matching `SoundController`
 * base methods. `ItemsToVoices` converts a sort-game item into the voice clip that names it.
 */
using System.Collections.Generic;
using System.Linq;
using Assets._Scripts.All.Abstract;
using Assets._Scripts.Games.G1Sort;

namespace Assets._Scripts.All.Sounds
{
    /// <summary>
    /// Every wrapper looks up its path in `VoicePath` before calling the base class. A `Voices`
    /// value without an entry throws `KeyNotFoundException`.
    /// </summary>
    internal class VoiceController : SoundController<Voices>
    {
        /// <summary>
        /// Base names for the clips, without the locale suffix. Entry i is paired with `(Voices)i`,
        /// so this array must list the names in exactly the declaration order of the `Voices` enum.
        /// Inserting or removing one entry shifts every later voice onto the wrong clip.
        /// </summary>
        private static readonly string[] _voicePath =
        {
            "dp - Ahoy", "dp - Hooray", "dp - Keep it up", "dp - Well done", "dp - Wow",
            "mp - Aha I found a stowaway", "mp - Ahoy", "mp - Hooray",
            "mp - I think this thing is suspicious", "mp - Keep it up", "mp - Well done", "mp - Wow",
            "pp - _ any _", "pp - _ any _1", "pp - _ bags on the conveyor belt",
            "pp - _ bags on the conveyor belt_2", "pp - _ blue _", "pp - _ blue _1", "pp - _ green _",
            "pp - _ green _1", "pp - _ red _", "pp - _ red _1", "pp - _ yellow _", "pp - _ yellow _1", "pp - _2_",
            "pp - _3_", "pp - _4_", "pp - _5_", "pp - _6_", "pp - _7_", "pp - 1_", "pp - 2_", "pp - 3_", "pp - 4_",
            "pp - 5_", "pp - 6_", "pp - 7_", "pp - Ahoy", "pp - Ahoy_01", "pp - Ahoy_02", "pp - All things collected",
            "pp - At first, it is necessary", "pp - Baggadge is ok", "pp - Ball takes Evdavio",
            "pp - Binoculars takes mom", "pp - Camera takes dad", "pp - Excellent",
            "pp - Find and drag the correct items", "pp - Hooray",
            "pp - Hooray_01", "pp - Hooray_02", "pp - Hooray_3", "pp - It is Evdavio's panama",
            "pp - It is Evdavio's umbrella", "pp - It is so funny to prepare to travel", "pp - Keep going",
            "pp - Laptop takes mom", "pp - Let's see what's inside the bag", "pp - Not right",
            "pp - Now push the button!", "pp - Passports takes dad", "pp - Perfect We have all the bags we need",
            "pp - Push on the button!", "pp - Put on_", "pp - Put on_1", "pp - Put swimsuit in Evdavio's bag",
            "pp - Put the bear in Evdavio's bag", "pp - Put the bucket in Henry's bag",
            "pp - Put the coloring pens in Evdavio's bag", "pp - Put the flip-flops in dad's bag",
            "pp - Put the necklace in mother's bag", "pp - Put the shoes in mother's bag",
            "pp - Put the shovel in Henry's bag", "pp - Put the suit in dad's bag",
            "pp - Put the sunglasses in dad's bag", "pp - Put the towel in mother's bag",
            "pp - Put the toy car in Henry's bag", "pp - Rubber ring takes Evdavio", "pp - Shorts takes Henry",
            "pp - The great adventure is waiting for us", "pp - The sea and the sun are waiting for us",
            "pp - This is dad's alarm clock", "pp - This is dad's flashlight", "pp - This is dad's newspaper",
            "pp - This is Henry's Dinosaur", "pp - This is Henry's notebook",
            "pp - This is Henry's ship", "pp - This is mother's dress", "pp - This is mother's handbag",
            "pp - This is mother's hat", "pp - This is not our bag", "pp - This is Evdavio's phone",
            "pp - Try once more", "pp - Watering can takes Henry",
            "pp - We will have the best holiday", "pp - Well done", "pp - What a wonderful day", "pp - Wow", "pp - Wow-01", "pp - Yes we are leaving to our vacation now", "pp - alarm clock",
            "pp - ball", "pp - bear", "pp - binoculars",
            "pp - bucket", "pp - camera", "pp - coloring pens",
            "pp - Dinosaur", "pp - dress", "pp - flashlight",
            "pp - flip-flops", "pp - handbag", "pp - hat",
            "pp - laptop", "pp - necklace", "pp - newspaper",
            "pp - notebook", "pp - panama", "pp - passports",
            "pp - phone", "pp - Put the bucket in Jee's bag",
            "pp - Put the shovel in Jee's bag", "pp - Put the toy car in Jee's bag", "pp - rubber ring", "pp - ship",
            "pp - shoes",
            "pp - shorts", "pp - Shorts takes Jee", "pp - shovel", "pp - suit",
            "pp - sunglasses", "pp - swimsuit",
            "pp - This is Jee's Dinosaur", "pp - This is Jee's notebook",
            "pp - This is Jee's ship",
            "pp - towel", "pp - toy car", "pp - umbrella",
            "pp - watering can", "pp - Watering can takes Jee"
        };

        /// <summary>
        /// Filled and refilled in place by `InitVoicePath`. Assigning through the indexer replaces
        /// existing entries, so calling it again for a new locale never fails on a duplicate key.
        /// </summary>
        private static readonly Dictionary<Voices, string> VoicePath = new Dictionary<Voices, string>();
        /// <summary>
        /// Records the locale most recently applied by `InitVoicePath`.
        /// </summary>
        private static Local _local;

        /// <summary>
        /// Runs once before first use of the class. It subscribes first and then applies the locale
        /// that is current at that moment, so paths exist even if no change event ever fires.
        /// </summary>
        static VoiceController()
        {
            Localization.OnLocalizationChange += InitVoicePath;
            InitVoicePath(Localization.Local);
        }

        /// <summary>
        /// Rebuilds every path as base name + " - " + a two-letter code. For example, entry 0 under
        /// `Local.RUS` becomes "dp - Ahoy - ru".
        /// </summary>
        private static void InitVoicePath(Local local)
        {
            _local = local;
            var suffix = " - ";

            switch (_local)
            {
                case Local.PORT:
                    suffix += "pt";
                    break;
                case Local.RUS:
                    suffix += "ru";
                    break;
                case Local.ISP:
                    suffix += "sp";
                    break;
                // Any locale not listed above, including `FRA`, falls back to the "en" clips.
                default:
                    suffix += "en";
                    break;
            }

            // The cast relies on the array order matching the `Voices` enum. Only indexes below
            // the array length get an entry.
            for (var i = 0; i < _voicePath.Length; i++) VoicePath[(Voices) i] = _voicePath[i] + suffix;
        }

        /// <summary>
        /// Resolves the path for the current locale and forwards both the enum and the path to the
        /// base `Play`, returning its float unchanged.
        /// </summary>
        public static float Play(Voices voices)
        {
            return Play(voices, VoicePath[voices]);
        }

        /// <summary>
        /// `ToArray` forces every lookup to run before the base call. An unmapped voice therefore
        /// throws before anything plays.
        /// </summary>
        public static float PlaySet(params Voices[] voices)
        {
            var soundPathPairs =
                voices.Select(v => new SoundPathPair<Voices> {Sound = v, Path = VoicePath[v]}).ToArray();

            return PlaySet(soundPathPairs);
        }

        /// <summary>
        /// Same pairing as `PlaySet`, but handed to the base `PlaySomeOf`, which decides which of
        /// the pairs are played.
        /// </summary>
        public static float PlaySomeOf(params Voices[] voices)
        {
            var soundPathPairs =
                voices.Select(v => new SoundPathPair<Voices> {Sound = v, Path = VoicePath[v]}).ToArray();

            return PlaySomeOf(soundPathPairs);
        }

        /// <summary>
        /// Same pairing as `PlaySet`, passed to the base `PlaySetAtOneTime`, which returns nothing.
        /// </summary>
        public static void PlaySetAtOneTime(params Voices[] voices)
        {
            PlaySetAtOneTime(voices.Select(v => new SoundPathPair<Voices> {Sound = v, Path = VoicePath[v]}).ToArray());
        }

        /// <summary>
        /// Maps an item to the clip that speaks its name. The item names and clip names differ in
        /// several cases (`Glasses` → `ppSunglasses`, `Costume` → `ppSuit`, `Thongs` →
        /// `ppFlipFlops`, `Circle` → `ppRubberRing`, `Markers` → `ppColoringPens`), so go by this
        /// switch rather than the names.
        /// </summary>
        public static Voices ItemsToVoices(Items item)
        {
            switch (item)
            {
                case Items.Glasses:
                    return Voices.ppSunglasses;
                case Items.Newspaper:
                    return Voices.ppNewspaper;
                case Items.Camera:
                    return Voices.ppCamera;
                case Items.AlarmClock:
                    return Voices.ppAlarmClock;
                case Items.Costume:
                    return Voices.ppSuit;
                case Items.Passports:
                    return Voices.ppPassports;
                case Items.Flashlight:
                    return Voices.ppFlashlight;
                case Items.Thongs:
                    return Voices.ppFlipFlops;
                case Items.Dress:
                    return Voices.ppDress;
                case Items.Hat:
                    return Voices.ppHat;
                case Items.Shoes:
                    return Voices.ppShoes;
                case Items.Necklace:
                    return Voices.ppNecklace;
                case Items.Handbag:
                    return Voices.ppHandbag;
                case Items.Towel:
                    return Voices.ppTowel;
                case Items.Binoculars:
                    return Voices.ppBinoculars;
                case Items.Laptop:
                    return Voices.ppLaptop;
                case Items.Umbrella:
                    return Voices.ppUmbrella;
                case Items.Bear:
                    return Voices.ppBear;
                case Items.SwimmingSuit:
                    return Voices.ppSwimsuit;
                case Items.Circle:
                    return Voices.ppRubberRing;
                case Items.Panama:
                    return Voices.ppPanama;
                case Items.Ball:
                    return Voices.ppBall;
                case Items.Phone:
                    return Voices.ppPhone;
                case Items.Markers:
                    return Voices.ppColoringPens;
                case Items.Ship:
                    return Voices.ppShip;
                case Items.Notebook:
                    return Voices.ppNotebook;
                case Items.Bucket:
                    return Voices.ppBucket;
                case Items.Shovel:
                    return Voices.ppShovel;
                case Items.Dinosaur:
                    return Voices.ppDinosaur;
                case Items.Earplugs:
                    return Voices.ppWateringCan;
                case Items.Shorts:
                    return Voices.ppShorts;
                case Items.Car:
                    return Voices.ppToyCar;
                // Items with no case here get `dpAhoy` instead of an exception, so a newly added
                // item plays that clip until it is mapped.
                default:
                    return Voices.dpAhoy;
            }
        }
    }
}
