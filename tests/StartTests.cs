/*
 * Runs the plug-in end to end: a profile written by Host is played through g_Player,
 * PlayBackStarted reaches the parser, and its worker polls the page until the stream stops. A
 * second test makes each pass fail and counts passes in the console output. The last test sets
 * crtDisplay's values and checks its three-row layout.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using MediaPortal.GUI.MyStreamRadio;
using MediaPortal.Player;
using Xunit;

namespace MyStreamRadio.Tests
{
    [Collection("Host")]
    public class StartTests
    {
        [Fact]
        public void The_started_plugin_polls_the_station_that_plays()
        {
            string page = Host.Page("start.html", "<div id=\"np\">\n<p>Now: abba - waterloo</p>\n");
            // The stop marker is escaped in the profile's XML and reads as </p>.
            string profile = Host.Profile(Host.Folder, "Start Radio", "start",
                "<method>1</method><get>" + page + "</get><search>id=\"np\"</search><offset>1</offset><start>Now: </start>" +
                "<stop>&lt;/p&gt;</stop><devider> - </devider><image></image><swap>no</swap>");
            MyStreamRadioPlugin plugin = new MyStreamRadioPlugin();
            // Start must come before Play, or PlayBackStarted has no handler and the parser never
            // gets the profile.
            plugin.Start();
            try
            {
                g_Player.Play(profile);
                Stopwatch watch = Stopwatch.StartNew();
                // The worker sets the song on its own thread, so this waits up to 5 seconds in 50
                // ms steps.
                while (Parser.GetInstance().Title != "Waterloo" && watch.ElapsedMilliseconds < 5000)
                {
                    Thread.Sleep(50);
                }
                Assert.Equal("Abba - Waterloo", Parser.GetInstance().Artist + " - " + Parser.GetInstance().Title);
            }
            finally
            {
                g_Player.Stop();
                plugin.Stop();
                // The worker sees the stop within 100 ms and ends.
                Thread.Sleep(300);
            }
        }

        [Fact]
        public void A_pass_that_fails_waits_for_the_next_poll()
        {
            // A folder where the log file goes makes every pass throw.
            string log = Path.Combine(Host.Folder, "Log", "Parser.log");
            Directory.CreateDirectory(log);
            string profile = Host.Profile(Host.Folder, "Failing Radio", "failing", "<method>1</method><get>" + Host.Page("failing.html", "") + "</get>");
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            // Parser output goes to the console, so it is captured to count the passes.
            Console.SetOut(output);
            try
            {
                g_Player.Play(profile);
                // No plug-in is started here, so the profile is handed to the parser directly.
                Parser.GetInstance().SetParser(profile);
                Thread.Sleep(500);
                // Within 500 ms exactly one pass is expected; a pass retried at once would print
                // the line again.
                Assert.Single(Regex.Matches(output.ToString(), "Parser : Method 1"));
            }
            finally
            {
                g_Player.Stop();
                // Lets the worker end before the console and log folder are restored.
                Thread.Sleep(300);
                Console.SetOut(console);
                Directory.Delete(log);
            }
        }

        [Fact]
        public void The_display_shows_its_values_and_lays_out_three_rows()
        {
            crtDisplay display = new crtDisplay();
            display.Artist = "Abba";
            display.Title = "Waterloo";
            display.Desciption = "Hits all day";
            display.Station = "/radio/logo.png";
            display.Country = "/radio/de.png";

            Assert.Equal(new[] { "Abba", "Waterloo", "Hits all day", "/radio/logo.png", "/radio/de.png" },
                new[] { display.Controls["lblArtist"].Text, display.Controls["lblTitle"].Text, display.Controls["lblDescription"].Text,
                    ((PictureBox)display.Controls["picStation"]).ImageLocation, ((PictureBox)display.Controls["picCountry"]).ImageLocation });

            display.Size = new Size(600, 2);
            // Resizing from a 2-pixel height to 90 checks that the layout follows the final size:
            // pictures 100 wide fill both ends, and the 400 between them hold three rows of 90 / 3
            // = 30.
            display.Size = new Size(600, 90);

            Assert.Equal(new[] { new Rectangle(100, 0, 400, 30), new Rectangle(100, 30, 400, 30), new Rectangle(100, 60, 400, 30),
                    new Rectangle(0, 0, 100, 90), new Rectangle(500, 0, 100, 90) },
                new[] { display.Controls["lblArtist"].Bounds, display.Controls["lblTitle"].Bounds, display.Controls["lblDescription"].Bounds,
                    display.Controls["picStation"].Bounds, display.Controls["picCountry"].Bounds });
            // Each label's font is expected at 18 points for these 30-pixel rows.
            Assert.Equal(new[] { 18f, 18f, 18f }, new[] { display.Controls["lblArtist"].Font.SizeInPoints,
                display.Controls["lblTitle"].Font.SizeInPoints, display.Controls["lblDescription"].Font.SizeInPoints });
        }
    }
}
