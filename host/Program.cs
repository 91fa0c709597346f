// The start: plays the Unity engine's part headless. It registers the scene builders and prefabs,
// loads "Splash", then runs frames of 1/60 s and reads commands, one a line, until its input ends.
using System;
using System.IO;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Player.Start();
            PlayerPrefs.Load(Path.Combine(Environment.CurrentDirectory, "playerprefs.json"));
            Player.LoadFirstScene();
            string line;
            while (!Engine.quit && (line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                Console.WriteLine("> " + line);
                if (!Player.Command(line)) Console.WriteLine("unknown command: " + line);
            }
            PlayerPrefs.Save();
            Console.WriteLine(Engine.errors.Count == 0 ? "done" : "done with " + Engine.errors.Count + " errors");
            return Engine.errors.Count == 0 ? 0 : 1;
        }
    }
}
