// Does the host program's part for the plug-in: starts it, plays the station profile named on the
// command line, and shows the song now playing in a crtDisplay until the window is closed.
using System;
using System.IO;
using System.Windows.Forms;
using MediaPortal.Configuration;
using MediaPortal.GUI.MyStreamRadio;
using MediaPortal.Player;

namespace MyStreamRadio.Example
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            // The host configuration folder, taken from HOST_CONFIG_DIR or else the current
            // folder, gets a Log folder before the plug-in starts.
            Directory.CreateDirectory(Path.Combine(Config.GetFolder(Config.Dir.Config), "Log"));
            // With no argument this indexing throws; the profile's folder is where the logo and
            // flag files are looked for.
            string profile = Path.GetFullPath(args[0]);
            string folder = Path.GetDirectoryName(profile);
            Station station = new Station(profile);

            MyStreamRadioPlugin plugin = new MyStreamRadioPlugin();
            plugin.Start();
            // Play raises PlayBackStarted, which the plug-in started above passes to the parser,
            // so Start must come before Play.
            g_Player.Play(profile);

            crtDisplay display = new crtDisplay();
            display.Desciption = station.Description;
            display.Station = Path.Combine(folder, station.Logo);
            // For country de this gives <folder>/de.png.
            display.Country = Path.Combine(folder, station.Country + ".png");
            Form form = new Form();
            form.Text = station.Name;
            form.ClientSize = display.Size;
            display.Dock = DockStyle.Fill;
            form.Controls.Add(display);

            string song = "";
            Timer timer = new Timer();
            timer.Interval = 1000;
            timer.Tick += delegate
            {
                string artist = Parser.GetInstance().Artist;
                string title = Parser.GetInstance().Title;
                display.Artist = artist;
                display.Title = title;
                // Prints each new song once: the same non-empty pair read on many ticks prints
                // only on the first of them.
                if (artist != "" && artist + " - " + title != song)
                {
                    song = artist + " - " + title;
                    Console.WriteLine(song);
                }
            };
            timer.Start();

            // Stops the stream before detaching the plug-in; Application.Run returns once this
            // form is closed.
            form.FormClosed += delegate
            {
                g_Player.Stop();
                plugin.Stop();
            };
            Application.Run(form);
        }
    }
}
