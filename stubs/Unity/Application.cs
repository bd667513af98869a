// Stand-in for Unity's UnityEngine.Application, NetworkReachability, Ping and SystemInfo: folders and settings that the host can set; no network is used.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        private static string dataPathValue;
        private static string persistentDataPathValue;

        /// <summary>Host: set by Quit.</summary>
        public static bool quitRequested;

        /// <summary>
        /// The folder that holds Resources/, as Unity's Assets folder. By default, walking up from the
        /// current directory, the first src/ that has a Resources/ folder; else the current directory.
        /// </summary>
        public static string dataPath
        {
            get
            {
                if (dataPathValue == null)
                {
                    dataPathValue = FindDataPath();
                }
                return dataPathValue;
            }
            set { dataPathValue = value; }
        }

        /// <summary>By default ~/.local/share/puzzle-game; those who write there create it.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (persistentDataPathValue == null)
                {
                    string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                    persistentDataPathValue = Path.Combine(home, ".local", "share", "puzzle-game");
                }
                return persistentDataPathValue;
            }
            set { persistentDataPathValue = value; }
        }

        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static bool isPlaying
        {
            get { return true; }
        }

        public static string version
        {
            get { return "1.0"; }
        }

        public static int targetFrameRate { get; set; } = -1;

        public static void Quit()
        {
            quitRequested = true;
        }

        internal static void Reset()
        {
            quitRequested = false;
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }

        private static string FindDataPath()
        {
            string current = Directory.GetCurrentDirectory();
            for (DirectoryInfo folder = new DirectoryInfo(current); folder != null; folder = folder.Parent)
            {
                string src = Path.Combine(folder.FullName, "src");
                if (Directory.Exists(Path.Combine(src, "Resources")))
                {
                    return src;
                }
            }
            return current;
        }
    }

    /// <summary>Sends nothing: it never finishes.</summary>
    public class Ping
    {
        public Ping(string address)
        {
        }

        public bool isDone
        {
            get { return false; }
        }
    }

    public static class SystemInfo
    {
        /// <summary>A made-up id that stays the same on this machine: a hash of the machine name.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName));
                return Convert.ToHexString(hash).ToLowerInvariant();
            }
        }
    }
}
