// Stand-in for the host program's visualization API (MediaPortal.Visualization): Bass is the
// host's audio player, whose stream is the one g_Player plays.
using MediaPortal.Player;

namespace MediaPortal.Visualization
{
    public static class VisualizationBase
    {
        public static IPlayer Bass { get; } = new AudioPlayer();

        private class AudioPlayer : IPlayer
        {
            public int CurrentAudioStream
            {
                get { return g_Player.Stream; }
            }
        }
    }
}
