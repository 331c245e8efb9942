// Stand-in for the host program's configuration API (MediaPortal.Configuration): the host's
// configuration folder is taken from HOST_CONFIG_DIR, else the current folder.
using System;
using System.IO;

namespace MediaPortal.Configuration
{
    public static class Config
    {
        public enum Dir
        {
            Config
        }

        public static string GetFolder(Dir dir)
        {
            string folder = Environment.GetEnvironmentVariable("HOST_CONFIG_DIR");
            return string.IsNullOrEmpty(folder) ? Directory.GetCurrentDirectory() : folder;
        }
    }
}
