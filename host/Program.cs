using System;
using UnityStub;

namespace Host
{
    /// <summary>
    /// Starts the game at the scene named on the command line (Start by default) and plays the
    /// commands typed on standard input, one a line.
    /// </summary>
    internal static class Program
    {
        private static void Main(string[] args)
        {
            Engine.Echo = true;
            Commands.Start(args.Length > 0 ? args[0] : "Start");
            string line;
            while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
            {
                Commands.Execute(line);
            }
        }
    }
}
