// Stands in for the engine's UnityEngine.Application (platform, version, paths, quit).
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>The platform the stand-in runs on: the desktop player of this operating system.</summary>
        public static RuntimePlatform platform
        {
            get
            {
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows)) return RuntimePlatform.WindowsPlayer;
                if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX)) return RuntimePlatform.OSXPlayer;
                return RuntimePlatform.LinuxPlayer;
            }
        }

        public static bool isPlaying { get { return true; } }

        /// <summary>The program's version: the informational version of the entry assembly (the host's project version).</summary>
        public static string version
        {
            get
            {
                Assembly entry = Assembly.GetEntryAssembly();
                if (entry == null) return string.Empty;
                AssemblyInformationalVersionAttribute info = entry.GetCustomAttribute<AssemblyInformationalVersionAttribute>();
                string text = info != null ? info.InformationalVersion : entry.GetName().Version.ToString();
                int plus = text.IndexOf('+');
                return plus >= 0 ? text.Substring(0, plus) : text;
            }
        }

        /// <summary>The engine version: here the stand-in assembly's version.</summary>
        public static string unityVersion { get { return typeof(Application).Assembly.GetName().Version.ToString(); } }

        /// <summary>The application identifier: the entry assembly's name.</summary>
        public static string identifier
        {
            get
            {
                Assembly entry = Assembly.GetEntryAssembly();
                return entry == null ? string.Empty : entry.GetName().Name;
            }
        }

        public static string bundleIdentifier { get { return identifier; } }

        /// <summary>The address the program was opened with; no link opens it here, so it is empty.</summary>
        public static string absoluteURL { get { return string.Empty; } }

        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }

        public static string persistentDataPath
        {
            get
            {
                string path = Path.Combine(dataPath, "PersistentData");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static bool runInBackground { get; set; }

        public static NetworkReachability internetReachability
        {
            get
            {
                return System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable()
                    ? NetworkReachability.ReachableViaLocalAreaNetwork
                    : NetworkReachability.NotReachable;
            }
        }

        /// <summary>No browser here: the address is logged.</summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }

        public static void Quit() { EngineHost.QuitRequested = true; }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }
}
