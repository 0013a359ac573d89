// Stand-in for Unity's player services: Application, Input, Debug, PlayerPrefs, Ping, Resources and the inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading.Tasks;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public abstract class PropertyAttribute : Attribute
    {
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        private static string _persistentDataPath = Path.Combine(AppContext.BaseDirectory, "Save");

        /// <summary>The save folder; the host may set it. Made when asked for.</summary>
        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(_persistentDataPath);
                return _persistentDataPath;
            }
            set { _persistentDataPath = value; }
        }

        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        /// <summary>Host API: set by Quit.</summary>
        public static bool isQuitRequested { get; internal set; }

        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        public static bool runInBackground { get; set; }
        public static string bundleIdentifier { get; set; } = "com.Company.ProductName";

        public static void Quit()
        {
            isQuitRequested = true;
        }
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> _keysDown = new HashSet<KeyCode>();
        private static Touch[] _touches = new Touch[0];

        public static int touchCount => _touches.Length;
        public static Vector3 mousePosition { get; private set; }

        public static Touch GetTouch(int index)
        {
            return _touches[index];
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return _keysDown.Contains(key);
        }

        /// <summary>Host API: the key is down during the next frame only.</summary>
        public static void SetKeyDown(KeyCode key)
        {
            _keysDown.Add(key);
        }

        /// <summary>Host API: one finger (id 0) in that phase at that position until changed; the mouse follows it.</summary>
        public static void SetTouch(TouchPhase phase, Vector2 position)
        {
            _touches = new[] { new Touch { fingerId = 0, position = position, phase = phase } };
            mousePosition = position;
        }

        /// <summary>Host API: no finger touches.</summary>
        public static void ClearTouches()
        {
            _touches = new Touch[0];
        }

        internal static void EndFrame()
        {
            _keysDown.Clear();
        }

        internal static void Reset()
        {
            _keysDown.Clear();
            ClearTouches();
            mousePosition = Vector3.zero;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    /// <summary>Kept in PlayerPrefs.txt in the data folder, a "key=value" line each: read on first use, written at each set.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, int> _values;

        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        private static Dictionary<string, int> Values
        {
            get
            {
                if (_values == null)
                {
                    _values = new Dictionary<string, int>();
                    foreach (string line in File.Exists(FilePath) ? File.ReadAllLines(FilePath) : new string[0])
                    {
                        string[] pair = line.Split('=');
                        _values[pair[0]] = int.Parse(pair[1]);
                    }
                }
                return _values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out int v) ? v : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            File.WriteAllLines(FilePath, Values.Select(pair => pair.Key + "=" + pair.Value));
        }

        /// <summary>A new world reads the data folder afresh.</summary>
        internal static void Reset() => _values = null;
    }

    /// <summary>A real ping in the background, one second at most.</summary>
    public sealed class Ping
    {
        private readonly Task _task;
        private volatile int _time = -1;

        public Ping(string address)
        {
            ip = address;
            _task = Task.Run(() =>
            {
                try
                {
                    using (var ping = new System.Net.NetworkInformation.Ping())
                    {
                        PingReply reply = ping.Send(address, 1000);
                        _time = reply.Status == IPStatus.Success ? (int)reply.RoundtripTime : -1;
                    }
                }
                catch (Exception)
                {
                    _time = -1;
                }
            });
        }

        public string ip { get; }
        // Frames run faster than real time here, so a frame that asks waits for the answer (at
        // most the one-second timeout), as a real frame would have taken that long.
        public bool isDone => _task.Wait(1100);
        public int time => _time;
    }

    /// <summary>No art ships: every path gives a blank placeholder named by its last part.</summary>
    public static class Resources
    {
        internal static readonly Dictionary<(Type, string), Object> _cache = new Dictionary<(Type, string), Object>();

        public static Object Load(string path)
        {
            return Load<GameObject>(path);
        }

        public static T Load<T>(string path) where T : Object
        {
            Type type = typeof(T) == typeof(Sprite) || typeof(T) == typeof(AudioClip) ? typeof(T) : typeof(GameObject);
            if (!_cache.TryGetValue((type, path), out Object found))
            {
                string name = path.Substring(path.LastIndexOf('/') + 1);
                found = type == typeof(Sprite) ? new Sprite(name) : type == typeof(AudioClip) ? new AudioClip(name, 0f) : (Object)GameObject.CreatePrefab(name);
                _cache[(type, path)] = found;
            }
            return found as T ?? (found as GameObject)?.GetComponent<T>();
        }

        /// <summary>Host API: the object that Load gives for that path.</summary>
        public static void Register(string path, Object asset)
        {
            _cache[(asset.GetType(), path)] = asset;
        }
    }
}
