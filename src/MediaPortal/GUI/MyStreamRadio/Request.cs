using System.Net;
using System.IO;

namespace MediaPortal.GUI.MyStreamRadio
{
    // Helper class to post Http Request with user/pass and receive "string"-answer
    // with some simple security features to improve MediaPortal stability and
    // prevent crashes. TimeOut & Flag for sync.
    // Optional TimeOut in ms for "PostData(timeout)", default is 2000,
    // a simple HTTP page should open within 2 seconds, typically. 

    public class Request
    {
        private string _Url = "";
        private string _UserName = "";
        private string _Password = "";

        private static int requesting = 0;

        public Request(string url, string username = "", string password = "")
        {
                _Url = url;
                _UserName = username;
                _Password = password;
        }

        /// <summary>
        /// Only the first timeout value is used; with none given it is 2000 ms. Any failure,
        /// including a bad URL or a timeout, returns an empty string, so callers cannot tell an
        /// empty page from an error.
        /// </summary>
        public string PostData(params int[] optTimeout)
        {
            // Taking the flag is one atomic step, so two callers never both see it free.
            while (System.Threading.Interlocked.CompareExchange(ref requesting, 1, 0) == 1) System.Threading.Thread.Sleep(100);
            System.Net.WebResponse webResponse = null;
            try
            {
                int timeout = 2000;
                if (optTimeout.GetLength(0) > 0) timeout = optTimeout[0];

                System.Uri uri = new System.Uri(_Url);
                System.Net.WebRequest webRequest = System.Net.WebRequest.Create(uri);
                webRequest.Credentials = new System.Net.NetworkCredential(_UserName, _Password);
                webRequest.Timeout = timeout;

                // The body is always decoded as UTF-8, whatever charset the server declares.
                string charSet = "utf-8";

                webResponse = webRequest.GetResponse();
                System.IO.Stream dataStream = webResponse.GetResponseStream();
                System.Text.Encoding encodeSet = System.Text.Encoding.GetEncoding(charSet);
                System.IO.StreamReader streamReader = new System.IO.StreamReader(dataStream, encodeSet);

                string page = streamReader.ReadToEnd();
                return page;
            }
            catch
            {
                return "";
            }
            finally
            {
                // The flag must be cleared on every exit path, or every later call would wait
                // forever.
                requesting = 0;
                // The response is closed on every exit, a failed read too, so it holds no connection.
                if (webResponse != null) webResponse.Close();
            }
        }
    }
}
