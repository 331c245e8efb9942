using System.IO;
using MediaPortal.GUI.MyStreamRadio;
using MediaPortal.Player;
using MediaPortal.Visualization;
using Un4seen.Bass;
using Xunit;

namespace MyStreamRadio.Tests
{
    [Collection("Host")]
    public class ParserTests
    {
        // A station holding every parser value, as a profile with empty elements gives it.
        private static Station Station(string method, string url, string search = "", string offset = "0", string start1 = "",
            string start2 = "", string stop = "", string devider = "", string image = "")
        {
            return new Station
            {
                Method = method, GetURL = url, Search = search, Offset = offset, Start1 = start1, Start2 = start2,
                Stop = stop, Devider = devider, Image = image, ImageBase = "http://radio.test/", Swap = "no"
            };
        }

        private static string Parse(Station station)
        {
            // The fields are read straight after the call, so the pass has ended by then.
            Parser.GetInstance().StartParser(station);
            return station.Artist + " | " + station.Title + " | " + station.Picture;
        }

        [Theory]
        [InlineData("1", "<div class=\"np\">\n<p>Now: abba - waterloo <img src=\"covers/w.jpg\"></p>\n", "class=\"np\"", "1", "Now: ", "", "<img", " - ", "src=\"")]
        [InlineData("2", "<ul class=\"np\">\n<p>cover: below\n<li>cover: covers/w.jpg</li>\n<li>one: abba</li>\n<li>two: waterloo</li>\n", "class=\"np\"", "0", "one: ", "two: ", "</li>", "", "cover: ")]
        [InlineData("3", "<p>title: waterloo</p>\n<p>artist: abba</p>\n<p>cover: covers/w.jpg</p>\n", "", "0", "title: ", "artist: ", "</p>", "", "cover: ")]
        public void Methods_1_to_3_store_the_song_swap_it_and_mark_when_nothing_is_found(string method, string page, string search,
            string offset, string start1, string start2, string stop, string devider, string image)
        {
            Station station = Station(method, Host.Page("m" + method + ".html", page), search, offset, start1, start2, stop, devider, image);

            // Lower-case page text comes back capitalised: abba becomes Abba.
            Assert.Equal("Abba | Waterloo | http://radio.test/covers/w.jpg", Parse(station));
            station.Swap = "yes";
            // Swap yes trades artist and title.
            Assert.Equal("Waterloo | Abba | http://radio.test/covers/w.jpg", Parse(station));
            station.Start1 = "nowhere";
            // A start marker missing from the page gives ... for both, while the picture is still
            // expected.
            Assert.Equal("... | ... | http://radio.test/covers/w.jpg", Parse(station));
        }

        [Fact]
        public void Method5_reads_the_artist_offset_after_search_and_the_title_below()
        {
            // Offset 1 takes the artist from the line after the one holding the search text, and
            // the title from the line below that.
            Station station = Station("5", Host.Page("m5.html", "<div id=\"np\">\n<span>abba</span>\n<span>waterloo</span>\n"),
                search: "id=\"np\"", offset: "1", start1: "<span>", start2: "<span>", stop: "</span>");

            Assert.Equal("Abba | Waterloo | ", Parse(station));
        }

        [Theory]
        [InlineData("1")]
        [InlineData("2")]
        [InlineData("3")]
        [InlineData("4")]
        [InlineData("5")]
        public void A_page_that_cannot_be_read_leaves_the_station_as_it_was(string method)
        {
            // The file does not exist, so no method gets a page; the artist and title set
            // beforehand are expected to stay and no picture is set.
            Station station = Station(method, "file:///nonexistent/np.html", search: "np", start1: "a", start2: "b", stop: "c", devider: "-");
            station.Artist = "Abba";
            station.Title = "Waterloo";

            Assert.Equal("Abba | Waterloo | ", Parse(station));
        }

        [Fact]
        public void Method4_reads_an_xml_feed_by_element_paths()
        {
            // Paths name elements from the root with a trailing slash; the empty new element
            // before artist does not stop the read.
            Station station = Station("4", Host.Page("m4.xml", "<now><song><new/><artist>abba</artist><title>waterloo</title><cover>covers/w.jpg</cover></song></now>"),
                start1: "now/song/title/", start2: "now/song/artist/", image: "now/song/cover/");

            Assert.Equal("Abba | Waterloo | http://radio.test/covers/w.jpg", Parse(station));

            // A picture value too short to read fails each pass before the rest of the feed is read;
            // the next passes still get the feed from the same host.
            station.GetURL = Host.Serve("<now><song><artist>abba</artist><title>waterloo</title><cover>w</cover></song>" + new string(' ', 100000) + "</now>");
            // Artist is cleared each time so the assert shows that every pass against the same
            // server set it again.
            for (int i = 0; i < 3; i++)
            {
                station.Artist = null;
                Assert.Equal("Abba | Waterloo | http://radio.test/covers/w.jpg", Parse(station));
            }
        }

        [Fact]
        public void Method10_reads_the_stream_title_of_the_playing_stream()
        {
            // Method 10 needs no URL: it reads tags from the playing stream.
            Station station = Station("10", null);
            g_Player.Play("http://radio.test/stream");
            try
            {
                // CurrentAudioStream is the handle Play gave, so the tags land on the stream that
                // plays.
                Bass.SetTagsMETA(VisualizationBase.Bass.CurrentAudioStream, new[] { "StreamTitle='abba - waterloo';" });
                Assert.Equal("Abba | Waterloo | ", Parse(station));

                Bass.SetTagsMETA(VisualizationBase.Bass.CurrentAudioStream, new[] { "StreamTitle='a-ha - take on me';" });
                // After the tags change, the station is expected to keep the song it already has.
                Assert.Equal("Abba | Waterloo | ", Parse(station));
            }
            finally
            {
                // Stop sets the handle back to 0 so later tests see nothing playing.
                g_Player.Stop();
            }
        }

        [Fact]
        public void A_page_fetched_again_after_a_change_gives_the_new_page()
        {
            string url = Host.Page("changing.html", "first");
            Assert.Equal("first", new Request(url).PostData());

            // Rewriting the file between two Request objects shows the second fetch is not served
            // from the first.
            File.WriteAllText(new System.Uri(url).LocalPath, "second");
            Assert.Equal("second", new Request(url).PostData());
        }
    }
}
