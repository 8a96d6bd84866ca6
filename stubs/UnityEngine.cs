// Stand-in for the Unity engine (UnityEngine), which does not run here. It holds only the members
// the game's scripts call, plus Engine, the host side that runs frames and lists the scene's objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Makes a new active object named like the original plus "(Clone)", with its tag, at the
        /// given position and rotation; components are not copied.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = (GameObject)original;
            GameObject clone = new GameObject(source.name + "(Clone)");
            clone.tag = source.tag;
            clone.transform.position = position;
            clone.transform.eulerAngles = rotation.eulerAngles;
            return clone;
        }

        /// <summary>
        /// Sees active objects only.
        /// </summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            return Engine.objects.Where(item => item.activeSelf).Select(item => item.GetComponent<T>()).FirstOrDefault(found => found != null);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        /// <summary>
        /// Runs on scaled time, so at time scale 0 it waits.
        /// </summary>
        public void Invoke(string methodName, float time)
        {
            Engine.Schedule(time, () => Call(methodName));
        }

        /// <summary>
        /// Runs the routine up to its first yield at once; a WaitForSeconds resumes it on scaled
        /// time, anything else on the next frame.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            if (!routine.MoveNext())
                return;
            WaitForSeconds wait = routine.Current as WaitForSeconds;
            Engine.Schedule(wait == null ? 0 : wait.seconds, () => StartCoroutine(routine));
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }

        internal void Wake()
        {
            if (awoken)
                return;
            awoken = true;
            Call("Awake");
        }

        /// <summary>
        /// Calls the named method, private or not, as the engine calls its messages.
        /// </summary>
        internal void Call(string methodName, params object[] args)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
                method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeSelf { get { return active; } }

        /// <summary>
        /// Making an object active runs Awake on each script that has not had it yet.
        /// </summary>
        public void SetActive(bool value)
        {
            active = value;
            if (!value)
                return;
            foreach (MonoBehaviour script in Scripts())
                script.Wake();
        }

        public T GetComponent<T>() where T : class
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// On an active object the new script's Awake runs at once.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            MonoBehaviour script = component as MonoBehaviour;
            if (active && script != null)
                script.Wake();
            return component;
        }

        /// <summary>
        /// Sees active objects only.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(item => item.active && item.name == name);
        }

        /// <summary>
        /// Calls the named method, private or not, on each script of this object.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour script in Scripts())
                script.Call(methodName, value);
        }

        internal MonoBehaviour[] Scripts()
        {
            return components.OfType<MonoBehaviour>().ToArray();
        }
    }

    /// <summary>
    /// Objects have no parents here, so local values are the world ones.
    /// </summary>
    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 eulerAngles;

        public Vector3 localPosition { get { return position; } set { position = value; } }
        public Vector3 localEulerAngles { get { return eulerAngles; } set { eulerAngles = value; } }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:0.0}, {1:0.0}, {2:0.0})", x, y, z);
        }
    }

    /// <summary>
    /// Keeps the Euler angles it was made from; the scripts need no rotation maths.
    /// </summary>
    public struct Quaternion
    {
        internal Vector3 eulerAngles;

        public static Quaternion identity { get { return new Quaternion(); } }

        public static Quaternion Euler(float x, float y, float z)
        {
            return new Quaternion { eulerAngles = new Vector3(x, y, z) };
        }
    }

    /// <summary>
    /// No physics runs: moves apply to the transform at once and velocities are only kept.
    /// </summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;

        public Vector3 position { get { return transform.position; } set { transform.position = value; } }

        public void MovePosition(Vector3 position) { transform.position = position; }
        public void MoveRotation(Quaternion rotation) { transform.eulerAngles = rotation.eulerAngles; }
    }

    public class Collider : Component
    {
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    /// <summary>
    /// Kept in memory for the run.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out object value) && value is int ? (int)value : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0)
        {
            return values.TryGetValue(key, out object value) && value is float ? (float)value : defaultValue;
        }

        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }
    }

    public static class Time
    {
        public static float timeScale = 1;
    }

    /// <summary>
    /// Scenes are not written, so a load ends the current scene and records the level; the host
    /// builds the new one. A name's index is the order in which levels were first loaded.
    /// </summary>
    public static class Application
    {
        static readonly List<string> levels = new List<string>();

        public static string loadedLevelName { get; private set; }
        public static int loadedLevel { get { return levels.IndexOf(loadedLevelName); } }

        public static void LoadLevel(int index)
        {
            LoadLevel(levels[index]);
        }

        public static void LoadLevel(string name)
        {
            Engine.Clear();
            if (!levels.Contains(name))
                levels.Add(name);
            loadedLevelName = name;
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>
        /// The maximum is excluded.
        /// </summary>
        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine("  log: " + message); }
        public static void LogError(object message) { Console.WriteLine("  error: " + message); }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// The host side of the stand-in: runs frames and lists the scene's objects.
    /// </summary>
    public static class Engine
    {
        class Timer
        {
            public float due;
            public Action run;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Timer> timers = new List<Timer>();
        static float time;

        public static IReadOnlyList<GameObject> Objects { get { return objects; } }

        /// <summary>
        /// Runs one frame of the given length: pending Starts, Update, then the scaled clock moves
        /// on, firing due invokes and resuming coroutines.
        /// </summary>
        public static void Frame(float seconds)
        {
            foreach (MonoBehaviour script in Scripts())
            {
                if (!script.started && Running(script))
                {
                    script.started = true;
                    script.Call("Start");
                }
            }
            foreach (MonoBehaviour script in Scripts())
            {
                if (script.started && Running(script))
                    script.Call("Update");
            }
            time += seconds * Time.timeScale;
            foreach (Timer timer in timers.Where(item => item.due <= time).OrderBy(item => item.due).ToList())
            {
                if (timers.Remove(timer))
                    timer.run();
            }
        }

        internal static void Schedule(float delay, Action run)
        {
            timers.Add(new Timer { due = time + delay, run = run });
        }

        /// <summary>
        /// Ends the scene's objects, invokes and coroutines.
        /// </summary>
        internal static void Clear()
        {
            objects.Clear();
            timers.Clear();
        }

        static List<MonoBehaviour> Scripts()
        {
            return objects.Where(item => item.activeSelf).SelectMany(item => item.Scripts()).ToList();
        }

        static bool Running(MonoBehaviour script)
        {
            return script.enabled && script.gameObject.activeSelf && objects.Contains(script.gameObject);
        }
    }
}
