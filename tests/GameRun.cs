using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace Tests
{
    /// <summary>
    /// Runs the built Player as its own process: one game, its own save folder, commands on
    /// standard input; returns what it printed. The base of the tests that make save folders: each
    /// test's folders are deleted when it ends.
    /// </summary>
    public abstract class GameRun : IDisposable
    {
        /// <summary>
        /// Every run's web requests go to this loopback server, not to the hosts the game names.
        /// </summary>
        static readonly LocalHttp proxy = new LocalHttp();

        readonly List<string> saves = new List<string>();

        public string NewSave()
        {
            string dir = Directory.CreateTempSubdirectory("game-").FullName;
            saves.Add(dir);
            return dir;
        }

        public void Dispose()
        {
            foreach (var dir in saves) Directory.Delete(dir, true);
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
            info.Environment["HTTP_PROXY"] = proxy.Url;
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

        /// <summary>
        /// The save files of a game whose tutorial is done, played once.
        /// </summary>
        static Dictionary<string, byte[]> finished;

        /// <summary>
        /// A save folder holding a game whose tutorial is done.
        /// </summary>
        public string AfterTutorial()
        {
            lock (typeof(GameRun))
            {
                if (finished == null)
                {
                    string dir = NewSave();
                    string output = Play(dir, Tutorial);
                    if (!output.Contains("LogCompletedTutorial")) throw new Exception("tutorial did not finish:\n" + output);
                    finished = Directory.GetFiles(dir).ToDictionary(Path.GetFileName, File.ReadAllBytes);
                }
            }
            string save = NewSave();
            foreach (var file in finished) File.WriteAllBytes(Path.Combine(save, file.Key), file.Value);
            return save;
        }
    }
}
