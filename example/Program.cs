// Starts the game on the engine stand-in and runs the player's commands from standard input.
// PlayerPrefs live in stickman.prefs in the working folder (STICKMAN_PREFS names another file).
using System;
using UnityEngine;

namespace Example
{
    static class Program
    {
        static void Main()
        {
            string prefs = Environment.GetEnvironmentVariable("STICKMAN_PREFS") ?? "stickman.prefs";
            Host.Start(prefs);
            string line;
            while (!Engine.HasQuit && (line = Console.ReadLine()) != null)
            {
                try
                {
                    Host.Execute(line);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            PlayerPrefs.Save();
        }
    }
}
