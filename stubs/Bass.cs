// Stand-in for the host's audio library (Un4seen.Bass). It decodes no stream: the host's part
// hands it the META tags of the playing stream, and it gives them back for that stream's handle.
using System.Collections.Generic;

namespace Un4seen.Bass
{
    public static class Bass
    {
        private static readonly Dictionary<int, string[]> tagsMETA = new Dictionary<int, string[]>();

        public static void SetTagsMETA(int handle, string[] tags)
        {
            lock (tagsMETA)
            {
                tagsMETA[handle] = tags;
            }
        }

        // The META tags last handed for the stream, or null when it has none.
        public static string[] BASS_ChannelGetTagsMETA(int handle)
        {
            lock (tagsMETA)
            {
                string[] tags;
                return tagsMETA.TryGetValue(handle, out tags) ? tags : null;
            }
        }
    }
}
