// Stand-in for the host program's plug-in interface (MediaPortal.GUI.Library): the host calls
// Start when it loads a process plug-in and Stop when it closes.
namespace MediaPortal.GUI.Library
{
    public interface IPlugin
    {
        void Start();

        void Stop();
    }
}
