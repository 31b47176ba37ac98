using System;
using System.Diagnostics;
using System.IO;
using System.Text.Json;
using System.Threading;
using managers;
using UnityEngine;
using Xunit;

namespace Tests
{
    [CollectionDefinition("engine")]
    public class EngineCollection
    {
    }

    /// <summary>
    /// The engine stand-in inside the test process: the Player's scene and settings, the game's
    /// framework started, frames run on demand. Tests that use it share the "engine" collection.
    /// </summary>
    public static class Engine
    {
        static bool ready;

        public static void Ready()
        {
            lock (typeof(Engine))
            {
                if (ready) return;
                Application.dataPath = Player.FindSrc();
                Application.persistentDataPath = Directory.CreateTempSubdirectory("game-").FullName;
                var settings = JsonDocument.Parse(File.ReadAllText(Path.Combine(Application.dataPath, "Data", "settings.json"))).RootElement;
                Player.BuildScene(settings, 8, Player.BuildPrefabs(settings));
                framework.Core.Init();
                Proxies.data.Init();
                // The clock file that Core.Init writes there is read by no test.
                Directory.Delete(Application.persistentDataPath, true);
                ready = true;
            }
        }

        /// <summary>
        /// What the action prints to standard output.
        /// </summary>
        public static string Printed(Action action)
        {
            var output = new StringWriter();
            var old = Console.Out;
            Console.SetOut(output);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(old);
            }
            return output.ToString();
        }

        /// <summary>
        /// Runs frames for up to seconds, or until the condition holds; returns the condition.
        /// </summary>
        public static bool Frames(double seconds, Func<bool> until = null)
        {
            var clock = Stopwatch.StartNew();
            while (clock.Elapsed.TotalSeconds < seconds)
            {
                if (until != null && until()) return true;
                PlayerLoop.Frame();
                Thread.Sleep(5);
            }
            return until != null && until();
        }
    }
}
