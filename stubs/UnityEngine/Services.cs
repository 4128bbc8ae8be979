// Stand-in for the Unity engine's services and the device (UnityEngine): Resources from files under
// the Resources folder and host-registered prefabs, PlayerPrefs kept in a file, Application (URLs and
// quitting are printed and recorded), JsonUtility, scene loading, UnityWebRequest over HttpClient,
// the Java bridge (AndroidJavaObject: the phone's Java side is not here, each call is printed,
// recorded and answered by the host's hook; off Android, as in the editor, it throws as Unity's
// does), immediate-mode GUI buttons the host clicks, and the UI
// components and events.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly string RootPath = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path) { return Load<Object>(path); }

        /// <summary>Prefabs from the host's builders; other assets from the file path.* (null where none).</summary>
        public static T Load<T>(string path) where T : Object
        {
            GameObject prefab = Engine.LoadPrefab(path);
            if (prefab != null) return prefab as T;
            string dir = Path.Combine(RootPath, Path.GetDirectoryName(path));
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file == null) return null;
            string ext = Path.GetExtension(file).ToLowerInvariant();
            Object asset;
            if (ext == ".png" && typeof(T) != typeof(TextAsset))
            {
                Texture2D tex = new Texture2D(2, 2) { name = Path.GetFileName(path) };
                tex.LoadImage(File.ReadAllBytes(file));
                // Any requested type other than Texture2D and TextAsset, Object included, gets a
                // Sprite here, while Unity's untyped Load gives the texture, which is the file's
                // main asset.
                asset = typeof(T) == typeof(Texture2D) ? tex : Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero);
            }
            else if (ext == ".wav" || ext == ".ogg" || ext == ".mp3") asset = new AudioClip();
            else asset = new TextAsset(File.ReadAllText(file));
            asset.name = Path.GetFileName(path);
            return asset as T;
        }
    }

    /// <summary>Kept in playerprefs.json under Application.persistentDataPath; written on Save.</summary>
    public static class PlayerPrefs
    {
        private class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        private static string sFile;
        private static Store sStore;

        private static Store Get()
        {
            string file = Path.Combine(Application.persistentDataPath, "playerprefs.json");
            if (file != sFile)
            {
                sFile = file;
                sStore = File.Exists(file) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(file)) : new Store();
            }
            return sStore;
        }

        public static int GetInt(string key, int defaultValue = 0) { return Get().ints.TryGetValue(key, out int v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { Get().ints[key] = value; }
        public static string GetString(string key, string defaultValue = "") { return Get().strings.TryGetValue(key, out string v) ? v : defaultValue; }
        public static void SetString(string key, string value) { Get().strings[key] = value; }

        public static void Save()
        {
            Store store = Get();
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(sFile, JsonSerializer.Serialize(store));
        }
    }

    public enum RuntimePlatform { WindowsEditor, Android }

    public static class Application
    {
        public static bool isPlaying = true;
        /// <summary>The device stand-in is a phone; a test sets another platform to play as in the editor.</summary>
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static int targetFrameRate = -1;
        public static string persistentDataPath = Path.Combine(AppContext.BaseDirectory, "persistent");
        public static readonly List<string> openedURLs = new List<string>();
        public static bool quitRequested;

        public static void OpenURL(string url)
        {
            openedURLs.Add(url);
            Console.WriteLine("[device] open " + url);
        }

        public static void Quit()
        {
            quitRequested = true;
            PlayerPrefs.Save();
            Console.WriteLine("[device] quit");
        }
    }

    public static class JsonUtility
    {
        /// <summary>
        /// Public properties are written and read here too, and private [SerializeField] fields are
        /// not, unlike Unity's JsonUtility, which works on fields only, private serialized ones
        /// included.
        /// </summary>
        private static readonly JsonSerializerOptions sOptions = new JsonSerializerOptions { IncludeFields = true };
        public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), sOptions); }
        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, sOptions); }
    }

    /// <summary>The Java side (ad SDKs, Play Games, Tapjoy) is not here: the host's hook answers.</summary>
    public class AndroidJavaObject
    {
        public static Func<string, string, object[], object> hook;
        public static readonly List<string> calls = new List<string>();
        private readonly string mClassName;

        public AndroidJavaObject(string className, params object[] args) { CheckPlatform(); mClassName = className; }

        private static void CheckPlatform()
        {
            if (Application.platform != RuntimePlatform.Android) throw new Exception("JNI: no Java side on " + Application.platform);
        }

        public void CallStatic(string methodName, params object[] args) { CallStatic<object>(methodName, args); }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            CheckPlatform();
            string call = mClassName + "." + methodName + "(" + string.Join(", ", args) + ")";
            calls.Add(call);
            Console.WriteLine("[java] " + call);
            object result = hook?.Invoke(mClassName, methodName, args);
            return result is ReturnType value ? value : default(ReturnType);
        }
    }

    public class GUIStyle { public int fontSize; }
    public class GUISkin { public GUIStyle button = new GUIStyle(); }
    public class GUILayoutOption { }

    public static class GUI
    {
        public static GUISkin skin = new GUISkin();
    }

    /// <summary>Nothing is drawn; a button returns true once after the host clicks its label.</summary>
    public static class GUILayout
    {
        internal static readonly List<string> sClicks = new List<string>();

        public static void Click(string label) { sClicks.Add(label); }
        public static bool Button(string text, params GUILayoutOption[] options) { return sClicks.Remove(text); }
        public static GUILayoutOption MinWidth(float minWidth) { return new GUILayoutOption(); }
        public static GUILayoutOption MinHeight(float minHeight) { return new GUILayoutOption(); }
        public static void BeginHorizontal(string style) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(string style) { }
        public static void EndVertical() { }
        public static void Space(float pixels) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The load happens at the end of the frame.</summary>
        public static void LoadScene(string sceneName) { Engine.sPendingScene = sceneName; }
    }
}

namespace UnityEngine.Networking
{
    public class AsyncOperation : YieldInstruction { }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class DownloadHandler
    {
        public byte[] data { get; internal set; }
        public string text { get { return data == null ? null : Encoding.UTF8.GetString(data); } }
    }

    /// <summary>The request finishes before SendWebRequest returns.</summary>
    public class UnityWebRequest
    {
        private static readonly HttpClient sClient = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        public string url { get; private set; }
        public string error { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest { url = uri }; }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            try
            {
                using (HttpResponseMessage response = sClient.GetAsync(url).GetAwaiter().GetResult())
                {
                    downloadHandler.data = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                    if (!response.IsSuccessStatusCode) error = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e) when (e is HttpRequestException || e is InvalidOperationException || e is TaskCanceledException || e is UriFormatException)
            {
                error = e.Message;
            }
            Console.WriteLine("[http] GET " + url + " -> " + (error ?? "OK"));
            return new UnityWebRequestAsyncOperation();
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> mListeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { mListeners.Add(call); }
        public void Invoke() { foreach (UnityAction call in mListeners.ToArray()) call(); }
    }
}

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public float fillAmount = 1;
    }

    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Button : MonoBehaviour
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
        public Image image { get { return GetComponent<Image>(); } }
    }
}
