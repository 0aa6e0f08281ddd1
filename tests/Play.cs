using System.Linq;
using Assets._Scripts.All;
using Host;
using UnityStub;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Starts a scene through the host and plays typed commands; the engine is static, so one test
    /// runs at a time.
    /// </summary>
    internal static class Play
    {
        static Play()
        {
            Localization.Local = Local.ENG;
        }

        public static void Scene(string scene, params string[] commands)
        {
            Commands.Start(scene);
            Commands.Execute(commands);
        }

        public static bool Saw(string line)
        {
            return Engine.Lines.Contains(line);
        }

        public static bool Sees(string start)
        {
            return Engine.Lines.Any(l => l.StartsWith(start));
        }

        public static int Count(string line)
        {
            return Engine.Lines.Count(l => l == line);
        }

        public static void NoExceptions()
        {
            Assert.DoesNotContain(Engine.Lines, l => l.StartsWith("[exception]") || l.StartsWith("[host]"));
        }
    }
}
