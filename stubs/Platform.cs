// Stand-in for Unity's platform layer as the scripts call it: UnityEngine.Application, RuntimePlatform,
// NetworkReachability, SystemLanguage, SleepTimeout, Handheld, Social (UnityEngine.SocialPlatforms) and the
// Android bridge AndroidJavaClass/AndroidJavaObject standing in for the device's activity. The device's
// settings (storage folder, reachability, language) are host-facing, in StandIn.Device.
using System;
using System.IO;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public enum RuntimePlatform { Android = 11 }

    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

    public enum SystemLanguage { English = 10 }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    /// <summary>The Android build that the scripts target.</summary>
    public static class Application
    {
        static int frameRate = -1;

        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isPlaying => true;
        public static NetworkReachability internetReachability => StandIn.Device.Reachable;
        public static SystemLanguage systemLanguage => StandIn.Device.Language;
        public static int targetFrameRate { get => frameRate; set => frameRate = value; }

        /// <summary>The device opens the URL: the stand-in prints "OpenURL url".</summary>
        public static void OpenURL(string url) => StandIn.Engine.Print("OpenURL " + url);

        public static int loadedLevel => SceneManager.GetActiveScene().buildIndex;
        public static void LoadLevel(int index) => SceneManager.LoadScene(index);
    }

    public enum AndroidActivityIndicatorStyle { Small = 2 }

    /// <summary>The activity indicator (a spinner) is not drawn.</summary>
    public static class Handheld
    {
        public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle s) { }
        public static void StartActivityIndicator() { }
        public static void StopActivityIndicator() { }
    }

    /// <summary>The local user has earned no achievements.</summary>
    public static class Social
    {
        public static void LoadAchievements(Action<IAchievement[]> callback) => callback?.Invoke(new IAchievement[0]);
    }

    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message) { }
    }

    /// <summary>
    /// A Java object of the stand-in device: the activity (UnityPlayer.currentActivity) and java.io.File.
    /// Only the calls the scripts make exist; others throw as a missing Java member does.
    /// </summary>
    public class AndroidJavaObject : IDisposable
    {
        internal readonly string className;
        internal readonly string filePath;   // for java.io.File
        bool disposed;

        internal AndroidJavaObject(string className, string filePath)
        {
            this.className = className;
            this.filePath = filePath;
        }

        public T GetStatic<T>(string fieldName)
        {
            Check();
            if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity")
                return (T)(object)new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity", null);
            throw new AndroidJavaException("java.lang.NoSuchFieldError: no static field with name='" + fieldName + "' in " + className);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Check();
            if (className == "com.unity3d.player.UnityPlayerActivity" && methodName == "getExternalFilesDir")
            {
                // Android gives <external storage>/Android/data/<package>/files[/type] and creates it.
                string type = args != null && args.Length > 0 ? args[0] as string : null;
                string dir = StandIn.Device.ExternalStorage + "/Android/data/" + StandIn.Device.PackageName + "/files";
                if (!string.IsNullOrEmpty(type)) dir += "/" + type;
                Directory.CreateDirectory(dir);
                return (T)(object)new AndroidJavaObject("java.io.File", dir);
            }
            if (className == "java.io.File" && methodName == "getAbsolutePath")
                return (T)(object)filePath;
            throw new AndroidJavaException("java.lang.NoSuchMethodError: no method with name='" + methodName + "' in " + className);
        }

        void Check()
        {
            if (disposed) throw new ObjectDisposedException(className);
        }

        public void Dispose() => disposed = true;
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, null)
        {
            if (className != "com.unity3d.player.UnityPlayer")
                throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface IAchievement
    {
        string id { get; set; }
        bool completed { get; }
    }
}

namespace StandIn
{
    using UnityEngine;

    /// <summary>
    /// The stand-in device's settings, set by the host (after Engine.Boot, which puts them back to these
    /// defaults in a later boot).
    /// </summary>
    public static class Device
    {
        /// <summary>
        /// The device's storage mount (Android's /storage). Its shared external storage, where the user's
        /// music lies and which Media_Android lists, is ExternalStorage = StorageRoot/emulated/0.
        /// </summary>
        public static string StorageRoot = "storage";
        public static NetworkReachability Reachable = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static SystemLanguage Language = SystemLanguage.English;
        public static string PackageName = "com.demo.game";

        /// <summary>
        /// StorageRoot/emulated/0, as on Android: the activity's files folder lies inside it, and the folder
        /// name "0" is where Media_Android's TrimEnd of its "Android/data/<package>/files" characters stops.
        /// </summary>
        public static string ExternalStorage => Path.GetFullPath(Path.Combine(StorageRoot, "emulated", "0"));
    }
}
