// Stand-in for the Android APIs (Mono.Android) that the Android head calls. They answer from the
// phone's state in Handset.Phone: the network and the external storage folder.
using System;
using System.IO;
using System.Text.RegularExpressions;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
    }

    public class Activity : Android.Content.Context
    {
        protected virtual void OnCreate(Android.OS.Bundle savedInstanceState)
        {
        }

        internal void PerformCreate(Android.OS.Bundle savedInstanceState) => OnCreate(savedInstanceState);
    }

    public class Application : Android.Content.Context
    {
        public static Android.Content.Context Context { get; } = new Application();
    }
}

namespace Android.Content
{
    public class Context
    {
        public const string ConnectivityService = "connectivity";

        public object GetSystemService(string name) => name == ConnectivityService ? new Android.Net.ConnectivityManager() : null;
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        ScreenSize = 0x400
    }
}

namespace Android.Net
{
    public class ConnectivityManager
    {
        /// <summary>The active network, or null while the phone has none.</summary>
        public NetworkInfo ActiveNetworkInfo => Handset.Phone.Network ? new NetworkInfo() : null;
    }

    public class NetworkInfo
    {
        public bool IsConnectedOrConnecting => Handset.Phone.Network;
    }
}

namespace Android.OS
{
    public sealed class Bundle
    {
    }

    public static class Environment
    {
        public static string DirectoryDocuments => "Documents";

        public static Java.IO.File ExternalStorageDirectory => new Java.IO.File(Handset.Phone.Storage);
    }
}

namespace Java.IO
{
    /// <summary>A path on the phone's disk; like Java it drops repeated and trailing slashes.</summary>
    public class File
    {
        readonly string path;

        public File(string pathname)
        {
            path = Regex.Replace(pathname, "/+", "/");
            if (path.Length > 1)
                path = path.TrimEnd('/');
        }

        public string AbsolutePath => Path.GetFullPath(path);

        public bool Exists() => System.IO.File.Exists(path) || Directory.Exists(path);

        public bool Mkdirs() => !Exists() && Directory.CreateDirectory(path).Exists;

        public override string ToString() => path;
    }
}
