// Stand-in for the Unity engine: the frame loop, time, input, PlayerPrefs, logging and scene loading.
// The host (a start program or a test) sets input and calls Engine.Step for each frame.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private static readonly List<(GameObject obj, float due)> _destroys = new List<(GameObject, float)>();
        private static int _frame;

        /// <summary>Runs one frame of the given length, in Unity's order.</summary>
        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            _frame++;
            List<MonoBehaviour> behaviours = objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour b in behaviours)
                if (!b.started && Runs(b))
                {
                    b.started = true;
                    b.Send("Start");
                }
            foreach (MonoBehaviour b in behaviours) if (b.started && Runs(b)) b.Send("Update");
            foreach (MonoBehaviour b in behaviours) if (b.started && Runs(b)) b.Send("LateUpdate");
            // Coroutines resume here after LateUpdate; Unity resumes those waiting on null or
            // WaitForSeconds between Update and LateUpdate.
            foreach (Coroutine co in _coroutines.ToList())
            {
                if (!co.owner || !co.owner.gameObject.activeInHierarchy) _coroutines.Remove(co);
                else if (co.frame < _frame && Time.time >= co.resumeAt) Resume(co);
            }
            foreach (var d in _destroys.ToList())
                if (Time.time >= d.due)
                {
                    _destroys.Remove(d);
                    DestroyNow(d.obj);
                }
            Input.EndFrame();
            if (SceneManagement.SceneManager.pending != null)
            {
                Clear();
                Action build = SceneManagement.SceneManager.scenes[SceneManagement.SceneManager.pending];
                SceneManagement.SceneManager.pending = null;
                build();
            }
        }

        /// <summary>Destroys every object, as a scene unload does, newest first.</summary>
        public static void Clear()
        {
            for (int i = objects.Count - 1; i >= 0; i--)
                if (i < objects.Count) DestroyNow(objects[i]);
            _coroutines.Clear();
            _destroys.Clear();
        }

        private static bool Runs(MonoBehaviour b) => b && b.enabled && b.gameObject.activeInHierarchy;

        internal static void Resume(Coroutine co)
        {
            co.frame = _frame;
            if (!co.routine.MoveNext())
            {
                _coroutines.Remove(co);
                return;
            }
            // Any yielded value other than WaitForSeconds waits one frame here; Unity times
            // instructions such as WaitForEndOfFrame or WaitForFixedUpdate in their own way.
            co.resumeAt = co.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
            if (!_coroutines.Contains(co)) _coroutines.Add(co);
        }

        internal static void QueueDestroy(Object obj, float due)
        {
            // A component is only flagged, at once, with the delay ignored and no OnDestroy sent;
            // Unity removes it after the delay and calls OnDestroy on a behaviour.
            if (obj is GameObject go) _destroys.Add((go, due));
            else obj.destroyed = true;
        }

        private static void DestroyNow(GameObject go)
        {
            if (!go) return;
            if (go.activeInHierarchy) go.Activate(false);
            go.transform.SetParent(null);
            Kill(go);
        }

        private static void Kill(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToList()) Kill(child.gameObject);
            foreach (Component c in go.components)
            {
                if (c is MonoBehaviour mb && mb.awake) mb.Send("OnDestroy");
                c.destroyed = true;
            }
            go.destroyed = true;
            objects.Remove(go);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public enum KeyCode { RightArrow = 275, LeftArrow = 276, Mouse0 = 323, Mouse1, Mouse2 }

    /// <summary>Mouse position, mouse buttons and keys are set by the host between frames.</summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> _held = new HashSet<KeyCode>(), _heldBefore = new HashSet<KeyCode>();
        /// <summary>
        /// Settable here so the host can move the mouse; read-only in Unity.
        /// </summary>
        public static Vector3 mousePosition { get; set; }

        public static void SetKey(KeyCode key, bool down)
        {
            if (down) _held.Add(key);
            else _held.Remove(key);
        }

        public static bool GetKey(KeyCode key) => _held.Contains(key);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKey(KeyCode.Mouse0 + button) && !_heldBefore.Contains(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => !GetKey(KeyCode.Mouse0 + button) && _heldBefore.Contains(KeyCode.Mouse0 + button);

        internal static void EndFrame()
        {
            _heldBefore.Clear();
            _heldBefore.UnionWith(_held);
        }
    }

    public static class Debug
    {
        /// <summary>
        /// Writes to standard output; Unity writes to its own console and log file.
        /// </summary>
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Handheld
    {
        /// <summary>
        /// Only logs a line; Unity vibrates the device.
        /// </summary>
        public static void Vibrate() => Debug.Log("Handheld.Vibrate");
    }

    public static class Shader
    {
        // Nothing is drawn, so shader globals have no reader.
        public static void SetGlobalFloat(string name, float value) { }
    }

    /// <summary>Kept in memory; Save writes them to PlayerPrefs.txt in the working folder, read back at the next start.</summary>
    public static class PlayerPrefs
    {
        private const string FileName = "PlayerPrefs.txt";
        private static readonly Dictionary<string, object> _prefs = new Dictionary<string, object>();

        static PlayerPrefs()
        {
            if (!File.Exists(FileName)) return;
            foreach (string[] p in File.ReadAllLines(FileName).Select(l => l.Split('\t')))
            {
                string v = Uri.UnescapeDataString(p[2]);
                _prefs[Uri.UnescapeDataString(p[0])] = p[1] == "i" ? int.Parse(v) : p[1] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
            }
        }

        private static T Get<T>(string key, T defaultValue) => _prefs.TryGetValue(key, out object v) && v is T t ? t : defaultValue;
        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static void SetInt(string key, int value) => _prefs[key] = value;
        public static void SetFloat(string key, float value) => _prefs[key] = value;
        public static void SetString(string key, string value) => _prefs[key] = value;
        public static bool HasKey(string key) => _prefs.ContainsKey(key);
        public static void DeleteAll() => _prefs.Clear();

        public static void Save() => File.WriteAllLines(FileName, _prefs.Select(p =>
            Uri.EscapeDataString(p.Key) + "\t" + (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" +
            Uri.EscapeDataString(Convert.ToString(p.Value, CultureInfo.InvariantCulture))));
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string pending;

        /// <summary>The host's part: what builds the scene of that name (scene files are not written).</summary>
        public static void Register(string name, Action build) => scenes[name] = build;

        /// <summary>At the end of the frame the current objects are destroyed and the named scene is built.</summary>
        public static void LoadScene(string name) => pending = name;
    }
}
