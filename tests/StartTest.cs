/*
 * Starts the built program in its own process and waits up to 30 s for its window through xdotool.
 * It checks the window size, then samples screen pixels with ImageMagick import before and after a
 * real click to see the picture change.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace TribbleExtinction.Tests
{
    /// <summary>
    /// The start as a player meets it: the program started in its own process, its window read back
    /// from the X display and clicked with the real mouse.
    /// </summary>
    public class StartTest
    {
        [Fact]
        public void StartOpensAWindowFilledByTheTitleAndAClickOpensTheTutorial()
        {
            using Process game = Process.Start("dotnet", Path.Combine(AppContext.BaseDirectory, "TribbleExtinction.dll"));
            try
            {
                // With --shell, xdotool prints KEY=value lines, which are parsed here into a
                // dictionary of ints.
                var window = Output("timeout", "30 xdotool search --sync --onlyvisible --name TribbleExtinction getwindowgeometry --shell")
                    .Split('\n').Where(l => l.Contains('=')).ToDictionary(l => l.Split('=')[0], l => int.Parse(l.Split('=')[1]));
                Assert.Equal((896, 640), (window["WIDTH"], window["HEIGHT"]));
                int x = window["X"], y = window["Y"];
                // Lets the title draw and its grace second pass, so the click below counts.
                Thread.Sleep(1500);
                // The centre and bottom-right pixels must match while the title shows; after the
                // click the corner pixel must differ.
                string title = Output("import", $"-window root -crop 1x1+{x + 448}+{y + 320} -depth 8 txt:-");
                Assert.Equal(title, Output("import", $"-window root -crop 1x1+{x + 890}+{y + 634} -depth 8 txt:-"));

                Output("xdotool", $"mousemove {x + 448} {y + 320} mousedown 1 sleep 0.3 mouseup 1 sleep 1");
                string tutorial = Output("import", $"-window root -crop 1x1+{x + 890}+{y + 634} -depth 8 txt:-");
                Assert.NotEqual(title, tutorial);
            }
            finally
            {
                game.Kill();
            }
        }

        static string Output(string command, string args)
        {
            using Process p = Process.Start(new ProcessStartInfo(command, args) { RedirectStandardOutput = true });
            string output = p.StandardOutput.ReadToEnd();
            Assert.True(p.WaitForExit(30000), command + " did not finish");
            return output;
        }
    }
}
