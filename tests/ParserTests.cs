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
            Parser.GetInstance().StartParser(station);
            return station.Artist + " | " + station.Title + " | " + station.Picture;
        }

        [Fact]
        public void Method1_splits_the_line_offset_after_search_at_the_devider()
        {
            Station station = Station("1", Host.Page("m1.html", "<div class=\"np\">\n<p>Now: abba - waterloo <img src=\"covers/w.jpg\"></p>\n"),
                search: "class=\"np\"", offset: "1", start1: "Now: ", stop: "<img", devider: " - ", image: "src=\"");

            Assert.Equal("Abba | Waterloo | http://radio.test/covers/w.jpg", Parse(station));
            station.Swap = "yes";
            Assert.Equal("Waterloo | Abba | http://radio.test/covers/w.jpg", Parse(station));
            station.Search = "nowhere";
            Assert.Equal("... | ... | http://radio.test/covers/w.jpg", Parse(station));
        }

        [Fact]
        public void Method2_stores_start1_as_artist_unless_swapped()
        {
            Station station = Station("2", Host.Page("m2.html", "<ul class=\"np\">\n<li>cover: covers/w.jpg</li>\n<li>one: abba</li>\n<li>two: waterloo</li>\n"),
                search: "class=\"np\"", start1: "one: ", start2: "two: ", stop: "</li>", image: "cover: ");

            Assert.Equal("Abba | Waterloo | http://radio.test/covers/w.jpg", Parse(station));
            station.Swap = "yes";
            Assert.Equal("Waterloo | Abba | http://radio.test/covers/w.jpg", Parse(station));
            station.Search = "nowhere";
            Assert.Equal("... | ... | http://radio.test/covers/w.jpg", Parse(station));
        }

        [Fact]
        public void Method3_reads_title_and_artist_from_any_line()
        {
            Station station = Station("3", Host.Page("m3.html", "<p>title: waterloo</p>\n<p>artist: abba</p>\n<p>cover: covers/w.jpg</p>\n"),
                start1: "title: ", start2: "artist: ", stop: "</p>", image: "cover: ");

            Assert.Equal("Abba | Waterloo | http://radio.test/covers/w.jpg", Parse(station));
            station.Swap = "yes";
            Assert.Equal("Waterloo | Abba | http://radio.test/covers/w.jpg", Parse(station));
            station.Start1 = "nowhere";
            Assert.Equal("... | ... | http://radio.test/covers/w.jpg", Parse(station));
        }

        [Fact]
        public void Method5_reads_the_artist_offset_after_search_and_the_title_below()
        {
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
            Station station = Station(method, "file:///nonexistent/np.html", search: "np", start1: "a", start2: "b", stop: "c", devider: "-");
            station.Artist = "Abba";
            station.Title = "Waterloo";

            Assert.Equal("Abba | Waterloo | ", Parse(station));
        }

        [Fact]
        public void Method4_reads_an_xml_feed_by_element_paths()
        {
            Station station = Station("4", Host.Page("m4.xml", "<now><song><artist>abba</artist><title>waterloo</title><cover>covers/w.jpg</cover></song></now>"),
                start1: "now/song/title/", start2: "now/song/artist/", image: "now/song/cover/");

            Assert.Equal("Abba | Waterloo | http://radio.test/covers/w.jpg", Parse(station));
        }

        [Fact]
        public void Method10_reads_the_stream_title_of_the_playing_stream()
        {
            Station station = Station("10", null);
            g_Player.Play("http://radio.test/stream");
            try
            {
                Bass.SetTagsMETA(VisualizationBase.Bass.CurrentAudioStream, new[] { "StreamTitle='abba - waterloo';" });
                Assert.Equal("Abba | Waterloo | ", Parse(station));

                Bass.SetTagsMETA(VisualizationBase.Bass.CurrentAudioStream, new[] { "StreamTitle='a-ha - take on me';" });
                Assert.Equal("Abba | Waterloo | ", Parse(station));
            }
            finally
            {
                g_Player.Stop();
            }
        }

        [Fact]
        public void A_page_fetched_again_after_a_change_gives_the_new_page()
        {
            string url = Host.Page("changing.html", "first");
            Assert.Equal("first", new Request(url).PostData());

            File.WriteAllText(new System.Uri(url).LocalPath, "second");
            Assert.Equal("second", new Request(url).PostData());
        }
    }
}
