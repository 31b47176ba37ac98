using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace Tests
{
    /// <summary>
    /// Runs the built Player as its own process: one game, its own save folder, commands on
    /// standard input; returns what it printed.
    /// </summary>
    public static class GameRun
    {
        public static string NewSave()
        {
            string dir = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        public static string Play(string save, string commands, string args = "", Dictionary<string, string> env = null, string cwd = null)
        {
            string player = Path.Combine(AppContext.BaseDirectory, "Player.dll");
            var info = new ProcessStartInfo("dotnet", "exec \"" + player + "\" --save \"" + save + "\" " + args)
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
            };
            if (cwd != null) info.WorkingDirectory = cwd;
            if (env != null)
            {
                foreach (var pair in env) info.Environment[pair.Key] = pair.Value;
            }
            using (var p = Process.Start(info))
            {
                var err = p.StandardError.ReadToEndAsync();
                var output = p.StandardOutput.ReadToEndAsync();
                p.StandardInput.Write(commands.Replace("\r", "") + "\nquit\n");
                p.StandardInput.Close();
                if (!p.WaitForExit(120000))
                {
                    p.Kill();
                    throw new TimeoutException("the game did not quit");
                }
                return output.Result + err.Result;
            }
        }

        /// <summary>
        /// The tutorial from a new game, as a player does it.
        /// </summary>
        public const string Tutorial = @"
tap Canvas/panels/signUI/closeBtn
tap Canvas/buyG/buy1Btn
tap Canvas/buyG/buy1Btn
drag Canvas/shipFewPanel/1/face Canvas/shipFewPanel/0/hit
wait 1
drag Canvas/shipFewPanel/0/face Canvas/road 280 350
wait 5.5
tap Canvas/shipFewPanel/0/face
wait 0.5
";

        static string finished;

        /// <summary>
        /// A save folder holding a game whose tutorial is done.
        /// </summary>
        public static string AfterTutorial()
        {
            lock (typeof(GameRun))
            {
                if (finished == null)
                {
                    finished = NewSave();
                    string output = Play(finished, Tutorial);
                    if (!output.Contains("LogCompletedTutorial")) throw new Exception("tutorial did not finish:\n" + output);
                }
            }
            string save = NewSave();
            foreach (var file in Directory.GetFiles(finished)) File.Copy(file, Path.Combine(save, Path.GetFileName(file)));
            return save;
        }
    }
}
