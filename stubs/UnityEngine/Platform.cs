// Stand-in for Unity's platform side (UnityEngine): Screen, Application, Debug, PlayerPrefs (in memory, or in
// a file the host names), Resources, WWW (a real HTTP GET; WWW_BASE_URL points it at this machine) and the
// device's Java side (AndroidJavaClass and AndroidJavaObject, which only print each call).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    public enum RuntimePlatform { Android, IPhonePlayer, OSXPlayer }

    public static class Application
    {
        public static int targetFrameRate { get; set; }
        public static string productName { get; set; } = "";
        public static string identifier { get; set; } = "";
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;

        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Engine.QuitRequested = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        static bool loaded;

        // Where the values last from one launch to the next, one line a key: "int" or "string", the key and
        // the value, tab-separated. Read the first time a value is used; null keeps them in memory only.
        public static string file { get; set; }

        static Dictionary<string, object> Prefs
        {
            get
            {
                if (!loaded && file != null && File.Exists(file))
                    foreach (string[] line in File.ReadAllLines(file).Select(l => l.Split('\t', 3)).Where(l => l.Length == 3))
                        prefs[line[1]] = line[0] == "int" ? int.Parse(line[2], CultureInfo.InvariantCulture) : line[2];
                loaded = true;
                return prefs;
            }
        }

        static void Set(string key, object value)
        {
            if (Prefs.TryGetValue(key, out object old) && old.Equals(value)) return;
            prefs[key] = value;
            Save();
        }

        static void Save()
        {
            if (file == null) return;
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllLines(file, prefs.Select(p => (p.Value is int ? "int" : "string") + "\t" + p.Key + "\t" + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
        }

        public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value);
        public static string GetString(string key, string defaultValue = "") => Prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) => Set(key, value);

        public static void DeleteAll()
        {
            Prefs.Clear();
            Save();
        }
    }

    public static class Resources
    {
        public static Object Load(string path) => Engine.LoadResource(path);
    }

    // A GET done when constructed; error is null on success, else says what failed.
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };

        public string error { get; }

        public WWW(string url)
        {
            var uri = new Uri(url);
            string baseUrl = Environment.GetEnvironmentVariable("WWW_BASE_URL");
            if (!string.IsNullOrEmpty(baseUrl)) uri = new Uri(baseUrl.TrimEnd('/') + uri.PathAndQuery);
            try
            {
                using HttpResponseMessage response = client.GetAsync(uri).GetAwaiter().GetResult();
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e.InnerException?.Message ?? e.Message;
            }
        }
    }

    // The device's Java side: each constructor and call prints a line; a call that gives a Java object
    // gives a stand-in object for it.
    public class AndroidJavaObject
    {
        readonly string javaName;

        public AndroidJavaObject(string className, params object[] args) : this(className, true)
        {
            Debug.Log("Java: new " + className + "(" + Arguments(args) + ")");
        }

        // Quiet: a class, or an object that a call gave.
        protected AndroidJavaObject(string javaName, bool quiet) => this.javaName = javaName;

        public void Call(string methodName, params object[] args) => Log(methodName, args);

        public T Call<T>(string methodName, params object[] args) => Result<T>(Log(methodName, args));

        public void CallStatic(string methodName, params object[] args) => Log(methodName, args);

        public T CallStatic<T>(string methodName, params object[] args) => Result<T>(Log(methodName, args));

        public T GetStatic<T>(string fieldName) => Result<T>(Log(fieldName, null));

        public override string ToString() => javaName;

        string Log(string member, object[] args)
        {
            string line = javaName + "." + member + (args == null ? "" : "(" + Arguments(args) + ")");
            Debug.Log("Java: " + line);
            return line;
        }

        static T Result<T>(string line) => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(line, true) : default(T);

        static string Arguments(object[] args) => string.Join(", ", args.Select(a => a is string s ? "\"" + s + "\"" : a?.ToString() ?? "null"));
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, true) { }
    }
}
