/*
 * Drives the game from text commands with no player. Start resets the engine, registers the scenes
 * built in code, loads one and runs the engine once. Execute then splits each line into words, and
 * Run dispatches on the first word. Click and drag turn their targets into world positions through
 * Point, then into screen positions through the main camera, before pressing the engine's finger.
 * A failing line prints its error and the lines after it still run; once the engine reports a
 * quit, the remaining lines are skipped.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStub;

namespace Host
{
    /// <summary>
    /// What a player's taps would make: wait S, click NAME or X Y, drag NAME TO or X1 Y1 X2 Y2,
    /// key NAME [S], look. Positions are world points; NAME is an object's or its sprite's name.
    /// </summary>
    public static class Commands
    {
        /// <summary>
        /// Number of finger moves in one drag; the last move lands exactly on the target.
        /// </summary>
        private const int DragSteps = 24;

        public static void Start(string scene)
        {
            // Sets the invariant culture for the current thread and for new threads, so
            // culture-sensitive parsing and formatting don't depend on the machine's locale.
            CultureInfo.CurrentCulture = CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
            Engine.Reset();
            Scenes.Register();
            Engine.LoadLevel(scene);
            Engine.Run(1);
        }

        public static void Execute(params string[] lines)
        {
            foreach (var line in lines)
            {
                var words = line.Trim().Split(new[] {' '}, StringSplitOptions.RemoveEmptyEntries);
                // Blank lines are ignored, and so is every line that comes after a quit request.
                if (words.Length == 0 || Engine.QuitRequested) continue;
                try
                {
                    Run(words);
                }
                catch (Exception e)
                {
                    // Failures such as a missing argument, a bad number or an unknown object are
                    // reported per line instead of ending the loop.
                    Engine.Print("[host] " + line + ": " + e.Message);
                }
            }
        }

        private static void Run(string[] words)
        {
            // Holds the arguments without the command word; index is the cursor that each Point
            // call moves forward.
            var rest = words.Skip(1).ToArray();
            var index = 0;
            switch (words[0])
            {
                case "wait":
                    Engine.Run(Number(rest[0]));
                    break;
                case "click":
                    Engine.Press(Screen(Point(rest, ref index)));
                    Engine.Release();
                    break;
                case "drag":
                    var from = Point(rest, ref index);
                    var to = Point(rest, ref index);
                    Engine.Press(Screen(from));
                    // The press at from is not repeated; with from (0,0) and to (4,0), move 6 goes
                    // to (1,0) and move 24 goes to (4,0).
                    for (var i = 1; i <= DragSteps; i++) Engine.MoveFinger(Screen(from + (to - from) * ((float) i / DragSteps)));
                    Engine.Release();
                    break;
                case "key":
                    // Key names match KeyCode values without regard to case; the optional second
                    // word is parsed as a number and is 0 when absent.
                    Engine.Key((KeyCode) Enum.Parse(typeof(KeyCode), rest[0], true), rest.Length > 1 ? Number(rest[1]) : 0);
                    break;
                case "look":
                    Look();
                    break;
                default:
                    Engine.Print("[host] unknown command: " + words[0]);
                    break;
            }
        }

        private static void Look()
        {
            foreach (var gameObject in Engine.Active())
            {
                var text = gameObject.GetComponent<Text>();
                var sprite = gameObject.GetComponent<SpriteRenderer>();
                var position = " " + (Vector2) gameObject.transform.position;
                // A Text object prints its text; any other object is listed only if its sprite is
                // enabled, set and not fully transparent, with the material's _Alpha added when
                // present.
                if (text != null) Engine.Print("[look] " + gameObject.name + position + " \"" + text.text + "\"");
                else if (sprite != null && sprite.enabled && sprite.sprite != null && sprite.color.a > 0)
                    Engine.Print("[look] " + gameObject.name + position + " " + sprite.sprite.name + Alpha(sprite.material));
            }
        }

        private static string Alpha(Material material)
        {
            // Prints _Alpha to two decimals, or nothing when the material has no such property.
            return material.HasProperty("_Alpha") ? " alpha " + material.GetFloat("_Alpha").ToString("0.00", CultureInfo.InvariantCulture) : string.Empty;
        }

        private static Vector3 Point(string[] args, ref int index)
        {
            float x;
            // A leading number means an X Y pair that uses two words; anything else is one word
            // naming an object.
            if (float.TryParse(args[index], NumberStyles.Float, CultureInfo.InvariantCulture, out x))
            {
                index += 2;
                // After the jump by two, index - 1 points at the Y word, e.g. args "3 -1.5" give
                // (3, -1.5, 0).
                return new Vector3(x, Number(args[index - 1]));
            }
            var target = Engine.Find(args[index++]);
            if (target == null) throw new ArgumentException("no such object: " + args[index - 1]);
            var sprite = target.GetComponent<SpriteRenderer>();
            // A sprite object resolves to the centre of its bounds; an object without a sprite
            // uses its transform position.
            return sprite != null && sprite.sprite != null ? sprite.bounds.center : target.transform.position;
        }

        private static Vector2 Screen(Vector3 world)
        {
            return Camera.main.WorldToScreenPoint(world);
        }

        private static float Number(string text)
        {
            return float.Parse(text, CultureInfo.InvariantCulture);
        }
    }
}
