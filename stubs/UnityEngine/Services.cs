// Stand-in for the Unity engine (UnityEngine): Resources (text from the build output's Resources
// folder, blank placeholders for prefabs and art), PlayerPrefs kept in one file, Input set by the
// host, Screen, Application, Debug to standard output, WWW over HttpClient.
// A prefab's placeholder reads its description Resources/<path>.prefab if there is one: lines
// "child/path TypeName" (no path = the root; '#' starts a comment) put that component there;
// "child/path -" makes that child start inactive.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; internal set; } = "";
    }

    public static class Resources
    {
        internal static readonly Dictionary<(Type, string), Object> cache = new Dictionary<(Type, string), Object>();
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        static Object Load(string path, Type type)
        {
            string name = Path.GetFileName(path);
            if (type == typeof(TextAsset))
            {
                string file = new[] { ".xml", ".txt", ".json", "" }.Select(x => Asset(path, x)).FirstOrDefault(File.Exists);
                return file == null ? null : new TextAsset { name = name, text = File.ReadAllText(file) };
            }
            if (cache.TryGetValue((type, path), out var o)) return o;
            // Any type other than TextAsset gets a placeholder even when no asset exists, whereas
            // Unity's Resources.Load returns null for a missing asset.
            return cache[(type, path)] = type == typeof(GameObject) ? Prefab(path, name) : Engine.Blank(type, name);
        }

        // the file Resources/<path><ext> in the build output
        static string Asset(string path, string ext) => Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);

        // the asset (never awoken, never started): a placeholder holding the components its description names
        static GameObject Prefab(string path, string name)
        {
            var g = new GameObject(name, true, true);
            string file = Asset(path, ".prefab");
            if (File.Exists(file))
                foreach (var line in File.ReadAllLines(file).Select(l => l.Trim()).Where(l => l != "" && !l.StartsWith("#")))
                {
                    int i = line.LastIndexOf(' ');
                    string tn = line.Substring(i + 1);
                    if (tn == "-") { g.transform.Lookup(line.Substring(0, i), true).gameObject.self = false; continue; }
                    var t = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(tn)).FirstOrDefault(x => x != null)
                        ?? throw new TypeLoadException(file + ": no type " + tn);
                    g.transform.Lookup(i < 0 ? "" : line.Substring(0, i), true).gameObject.Find(t, true);
                }
            return g;
        }
    }

    // one file of key<TAB>value lines; a lock makes it safe from a worker thread
    public static class PlayerPrefs
    {
        static readonly object gate = new object();
        static string path = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") ?? Path.Combine(Directory.GetCurrentDirectory(), "PlayerPrefs.txt");
        static Dictionary<string, string> store;
        public static string filePath { get => path; set { lock (gate) { path = value; store = null; } } }

        static Dictionary<string, string> Store()
        {
            if (store != null) return store;
            store = new Dictionary<string, string>();
            if (File.Exists(path))
                foreach (var line in File.ReadAllLines(path))
                {
                    int i = line.IndexOf('\t');
                    if (i > 0) store[Unescape(line.Substring(0, i))] = Unescape(line.Substring(i + 1));
                }
            return store;
        }
        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        static string Unescape(string s)
        {
            var b = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { b.Append(s[i]); continue; }
                char c = s[++i];
                b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return b.ToString();
        }
        /// <summary>
        /// Every set writes the whole file at once, while Unity keeps changes in memory until Save
        /// or quit.
        /// </summary>
        static void Set(string key, string v) { lock (gate) { Store()[key] = v; Save(); } }
        static string Get(string key) { lock (gate) return Store().TryGetValue(key, out var v) ? v : null; }

        public static void Save()
        {
            lock (gate)
            {
                if (store == null) return;
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
                File.WriteAllLines(path, store.Select(kv => Escape(kv.Key) + "\t" + Escape(kv.Value)));
            }
        }
        public static bool HasKey(string key) { lock (gate) return Store().ContainsKey(key); }
        public static void DeleteAll() { lock (gate) { store = new Dictionary<string, string>(); Save(); } }
        public static void SetInt(string key, int v) { Set(key, v.ToString()); }
        public static void SetString(string key, string v) { Set(key, v ?? ""); }
        /// <summary>
        /// The stored text is parsed, so a numeric-looking value set with SetString comes back from
        /// GetInt; Unity keeps the types apart and returns the default.
        /// </summary>
        public static int GetInt(string key, int d = 0) => int.TryParse(Get(key), out var v) ? v : d;
        public static string GetString(string key, string d = "") => Get(key) ?? d;
    }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, Delete, UpArrow, DownArrow, LeftArrow, RightArrow,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Mouse0, Mouse1, Mouse2
    }

    public static class Input
    {
        static readonly Dictionary<object, bool> held = new Dictionary<object, bool>(), was = new Dictionary<object, bool>(), now = new Dictionary<object, bool>();
        public static Vector3 mousePosition { get; private set; }
        public static void SetMousePosition(Vector3 p) { mousePosition = p; }
        public static void SetMouseButton(int button, bool down) { held[button] = down; }
        public static void SetKey(KeyCode key, bool down) { held[key] = down; }
        internal static void Step()
        {
            foreach (var k in was.Keys.Union(held.Keys).ToList()) { was[k] = now.TryGetValue(k, out var n) && n; now[k] = held.TryGetValue(k, out var h) && h; }
        }
        internal static void Reset() { held.Clear(); was.Clear(); now.Clear(); mousePosition = Vector3.zero; }
        static bool Now(object k) => now.TryGetValue(k, out var v) && v;
        static bool Was(object k) => was.TryGetValue(k, out var v) && v;
        public static bool GetMouseButton(int b) => Now(b);
        public static bool GetMouseButtonDown(int b) => Now(b) && !Was(b);
        public static bool GetMouseButtonUp(int b) => !Now(b) && Was(b);
        public static bool GetKeyDown(KeyCode k) => Now(k) && !Was(k);
    }

    public static class Screen
    {
        /// <summary>
        /// These sizes are fixed, while Unity reports the actual screen or window size.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; }

    public enum RuntimePlatform { IPhonePlayer, Android }

    public static class Application
    {
        /// <summary>
        /// These values are constants here: never the editor and always Android, whatever the host
        /// runs on.
        /// </summary>
        public static bool isEditor => false;
        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get; set; } = -1;
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static string identifier => "com.example.football";
        /// <summary>
        /// This only logs, while Unity's Application.Quit closes the player.
        /// </summary>
        public static void Quit() { Debug.Log("Application.Quit"); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    // GET over HttpClient; env WWW_REDIRECT="fromPrefix=toPrefix" rewrites URLs
    public class WWW
    {
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task<(string text, string error)> task;
        public WWW(string url)
        {
            var r = Environment.GetEnvironmentVariable("WWW_REDIRECT");
            int i = r?.IndexOf('=') ?? -1;
            if (i > 0 && url.StartsWith(r.Substring(0, i))) url = r.Substring(i + 1) + url.Substring(i);
            task = Get(url);
        }
        static async Task<(string, string)> Get(string url)
        {
            try
            {
                using var res = await http.GetAsync(url).ConfigureAwait(false);
                var body = await res.Content.ReadAsStringAsync().ConfigureAwait(false);
                return res.IsSuccessStatusCode ? (body, null) : (body, (int)res.StatusCode + " " + res.ReasonPhrase);
            }
            catch (Exception e) { return ("", e.Message); }
        }
        internal void Finish() { task.Wait(); }
        public bool isDone => task.IsCompleted;
        public string text => isDone ? task.Result.text : "";
        public string error => isDone ? task.Result.error : null;
    }
}
