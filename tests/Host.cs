using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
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

        // Serves the text to every request on a free port of 127.0.0.1 and gives its URL.
        public static string Serve(string text)
        {
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
            free.Stop();
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            byte[] body = Encoding.UTF8.GetBytes(text);
            new Thread(() =>
            {
                while (true)
                {
                    HttpListenerResponse response = listener.GetContext().Response;
                    try
                    {
                        response.ContentLength64 = body.Length;
                        response.OutputStream.Write(body, 0, body.Length);
                        response.Close();
                    }
                    catch (Exception)
                    {
                    }
                }
            }) { IsBackground = true }.Start();
            return url;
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
