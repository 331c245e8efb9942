using MediaPortal.GUI.Library;
using MediaPortal.Player;

namespace MediaPortal.GUI.MyStreamRadio
{
    // The process plug-in that the host program starts: each file whose playback starts goes to
    // the parser, which polls that station profile while it plays.
    public class MyStreamRadioPlugin : IPlugin
    {
        public void Start()
        {
            g_Player.PlayBackStarted += OnPlayBackStarted;
        }

        public void Stop()
        {
            g_Player.PlayBackStarted -= OnPlayBackStarted;
        }

        private void OnPlayBackStarted(string filename)
        {
            Parser.GetInstance().SetParser(filename);
        }
    }
}
