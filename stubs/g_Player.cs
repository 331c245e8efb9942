// Stand-in for the host program's player (MediaPortal.Player). No sound is played: Play marks a
// file as playing, gives it a stream handle and tells PlayBackStarted; Stop ends it.
using System;

namespace MediaPortal.Player
{
    public interface IPlayer
    {
        int CurrentAudioStream { get; }
    }

    public static class g_Player
    {
        private static int lastStream;

        public static event Action<string> PlayBackStarted;

        public static bool Playing
        {
            get { return Stream != 0; }
        }

        // Handle of the playing stream, 0 while nothing plays.
        internal static int Stream { get; private set; }

        public static void Play(string file)
        {
            Stream = ++lastStream;
            PlayBackStarted?.Invoke(file);
        }

        public static void Stop()
        {
            Stream = 0;
        }
    }
}
