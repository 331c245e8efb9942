using System;
using System.IO;
using Xunit;

namespace MyStreamRadio.Tests
{
    // The host's configuration folder, with its Log and Radio folders, made before any test of the
    // collection runs, so that Parser reads it when it is first used.
    [CollectionDefinition("Host")]
    public class Host : ICollectionFixture<Host>
    {
        public static readonly string Folder = Path.Combine(Path.GetTempPath(), "MyStreamRadio.Tests." + Guid.NewGuid().ToString("N"));

        public Host()
        {
            Directory.CreateDirectory(Path.Combine(Folder, "Log"));
            Directory.CreateDirectory(Path.Combine(Folder, "Radio"));
            Environment.SetEnvironmentVariable("HOST_CONFIG_DIR", Folder);
        }

        // Writes a page into the configuration folder and gives its file:// URL.
        public static string Page(string name, string text)
        {
            string path = Path.Combine(Folder, name);
            File.WriteAllText(path, text);
            return new Uri(path).AbsoluteUri;
        }

        // Writes a station profile named after its station and gives its path.
        public static string Profile(string folder, string name, string shortName, string parser)
        {
            string path = Path.Combine(folder, name + ".xml");
            File.WriteAllText(path, "<profile><station><name>" + name + "</name><short>" + shortName +
                "</short><description>Hits all day</description><logo>logo.png</logo><country>de</country></station>" +
                "<stream><url>http://radio.test/stream</url></stream><parser>" + parser + "</parser></profile>");
            return path;
        }
    }
}
