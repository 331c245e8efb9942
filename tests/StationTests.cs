/*
 * Checks that Station loads a profile either from a file path or from a short name looked for in
 * the Radio folder under the host configuration folder, filling its station, stream and parser
 * fields.
 */
using MediaPortal.GUI.MyStreamRadio;
using Xunit;

namespace MyStreamRadio.Tests
{
    [Collection("Host")]
    public class StationTests
    {
        [Fact]
        public void A_profile_loaded_from_its_path_fills_station_stream_and_parser_fields()
        {
            string path = Host.Profile(Host.Folder, "Radio One", "one",
                "<method>1</method><get>http://radio.test/np</get><search>np</search><offset>2</offset>" +
                "<start>Now: </start><start2>By: </start2><stop>&lt;/p&gt;</stop><devider> - </devider><image>src=\"</image><swap>yes</swap>");

            Station station = new Station(path);

            Assert.Equal(new[] { "Radio One", "one", "Hits all day", "logo.png", "de", "http://radio.test/stream" },
                new[] { station.Name, station.NameShort, station.Description, station.Logo, station.Country, station.URL });
            Assert.Equal(new[] { "1", "http://radio.test/np", "np", "2", "Now: ", "By: ", "</p>", " - ", "src=\"", "yes" },
                new[] { station.Method, station.GetURL, station.Search, station.Offset, station.Start1, station.Start2, station.Stop, station.Devider, station.Image, station.Swap });
        }

        [Fact]
        public void A_short_name_loads_the_profile_in_the_radio_folder_that_has_it()
        {
            string radio = System.IO.Path.Combine(Host.Folder, "Radio");
            Host.Profile(radio, "Jazz Radio", "jazz", "<method>3</method>");
            Host.Profile(radio, "Rock Radio", "rock", "<method>5</method>");

            // rock matches the short name in Rock Radio.xml, not Jazz Radio.xml, and its parser
            // method 5 is read.
            Station station = new Station("rock");
            Assert.Equal(new[] { "Rock Radio", "5" }, new[] { station.Name, station.Method });

            station = new Station("pop");
            // A short name that no profile has leaves the fields null rather than throwing.
            Assert.Equal(new string[] { null, null }, new[] { station.Name, station.Method });
        }
    }
}
