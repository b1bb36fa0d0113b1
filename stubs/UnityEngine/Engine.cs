// A stand-in for the Unity engine, written for this project from the calls its scripts make; not Unity's code.
// It has no rendering, sound or animation: PlayerLoop runs the scripts' messages frame by frame, as Unity's player loop would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace Unity.VisualScripting { }

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    public enum FindObjectsSortMode { None }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => default;
        public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 a, float f) => new(a.x * f, a.y * f);
        /// <summary>
        /// Exact comparison here; Unity's Vector2 == counts vectors within a small tolerance as
        /// equal.
        /// </summary>
        public static bool operator ==(Vector2 a, Vector2 b) => a.x == b.x && a.y == b.y;
        public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
        public override bool Equals(object o) => o is Vector2 v && this == v;
        public override int GetHashCode() => (x, y).GetHashCode();
        public static float Distance(Vector2 a, Vector2 b) => MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
        public static Vector2 MoveTowards(Vector2 from, Vector2 to, float step)
        {
            float d = Distance(from, to);
            return d <= step ? to : new(from.x + (to.x - from.x) * step / d, from.y + (to.y - from.y) * step / d);
        }
        public static implicit operator Vector3(Vector2 v) => new(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 forward => new(0, 0, 1);
        public static Vector3 up => new(0, 1, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float f) => new(a.x * f, a.y * f, a.z * f);
        internal static N.Vector3 From(Vector3 v) => new(v.x, v.y, v.z);
        internal static Vector3 Into(N.Vector3 v) => new(v.X, v.Y, v.Z);
    }

    public struct Quaternion
    {
        N.Quaternion q;
        public static Quaternion identity => new() { q = N.Quaternion.Identity };
        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
        {
            N.Vector3 f = N.Vector3.Normalize(Vector3.From(forward)), r = N.Vector3.Normalize(N.Vector3.Cross(Vector3.From(upwards), f)), u = N.Vector3.Cross(f, r);
            return new() { q = N.Quaternion.CreateFromRotationMatrix(new(r.X, r.Y, r.Z, 0, u.X, u.Y, u.Z, 0, f.X, f.Y, f.Z, 0, 0, 0, 0, 1)) };
        }
        public static Vector3 operator *(Quaternion r, Vector3 v) => Vector3.Into(N.Vector3.Transform(Vector3.From(v), r.q));
    }

    public static class Mathf
    {
        public static float Abs(float f) => MathF.Abs(f);
        public static float Cos(float f) => MathF.Cos(f);
        public static float Sin(float f) => MathF.Sin(f);
    }

    public static class Random
    {
        static readonly System.Random random = new();
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Time { public static float deltaTime; }

    public static class Debug { public static void Log(object message) => Console.WriteLine(message); }

    /// <summary>
    /// Held in memory for the run only, though it outlives scene loads; Unity's PlayerPrefs are
    /// stored and kept between runs.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new();
        public static void SetInt(string key, int value) => ints[key] = value;
        public static int GetInt(string key, int defaultValue = 0) => ints.GetValueOrDefault(key, defaultValue);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class Object
    {
        public string name;
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var c in original.components) c.CopyTo(copy);
            PlayerLoop.SendAll(copy, "Awake");
            return copy;
        }
        /// <summary>
        /// Removes the object from the scene at once, so later code in the same frame no longer
        /// finds it; Unity delays destruction until after the current Update loop.
        /// </summary>
        public static void Destroy(GameObject obj) => PlayerLoop.objects.Remove(obj);
        public static T[] FindObjectsByType<T>(FindObjectsSortMode mode) =>
            PlayerLoop.objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<T>()).ToArray();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public readonly Transform transform = new();
        internal readonly List<Component> components = new();
        public GameObject(string name) { this.name = name; PlayerLoop.objects.Add(this); }
        public T AddComponent<T>() where T : Component, new() { var c = new T { gameObject = this }; components.Add(c); return c; }
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        /// <summary>
        /// Only flips the flag; Unity also sends OnEnable or OnDisable to the object's behaviours.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public bool CompareTag(string t) => tag == t;
        public static GameObject FindGameObjectWithTag(string t) => FindGameObjectsWithTag(t).FirstOrDefault();
        public static GameObject[] FindGameObjectsWithTag(string t) => PlayerLoop.objects.Where(o => o.activeSelf && o.tag == t).ToArray();
    }

    public class Transform
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 up => rotation * Vector3.up;
        public void Translate(Vector3 translation) => position += rotation * translation;
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        internal void CopyTo(GameObject g)
        {
            var c = (Component)MemberwiseClone();
            c.gameObject = g;
            g.components.Add(c);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
        /// <summary>
        /// A started routine stays in the list until it ends or a scene loads, even after its
        /// object is destroyed or set inactive; Unity stops a behaviour's coroutines in both cases.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext()) PlayerLoop.routines.Add((routine, PlayerLoop.Until(routine)));
        }
        public void Invoke(string methodName, float time) => StartCoroutine(Later(methodName, time));
        IEnumerator Later(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            PlayerLoop.Send(this, methodName);
        }
    }

    public class Rigidbody2D : Component { public Vector2 linearVelocity; }
    public class Collider2D : Component { public Vector2 size = new(1, 1); } // a trigger box
    public class AudioSource : Component
    {
        public int plays; // no sound device here: a play is only counted
        public void Play() => plays++;
    }

    public static class PlayerLoop
    {
        public static readonly List<GameObject> objects = new(); // the running scene
        internal static readonly List<(IEnumerator routine, double until)> routines = new();
        internal static HashSet<(Collider2D, Collider2D)> touching = new();
        static double time;

        internal static double Until(IEnumerator routine) => time + ((routine.Current as WaitForSeconds)?.seconds ?? 0);

        public static void Send(MonoBehaviour b, string message, params object[] args)
        {
            try { b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, args); }
            catch (TargetInvocationException e) { Console.Error.WriteLine($"{b.GetType().Name}.{message}: {e.InnerException}"); }
        }

        internal static void SendAll(GameObject o, string message, params object[] args)
        {
            foreach (var b in o.components.OfType<MonoBehaviour>().ToArray()) Send(b, message, args);
        }

        public static void Frame(float dt)
        {
            Time.deltaTime = dt;
            time += dt;
            foreach (var o in objects.ToArray())
                foreach (var b in o.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (!objects.Contains(o) || !o.activeSelf) break;
                    if (!b.started) { b.started = true; Send(b, "Start"); }
                    Send(b, "Update");
                }
            for (int i = 0; i < routines.Count; i++)
            {
                if (time < routines[i].until) continue;
                var routine = routines[i].routine;
                if (routine.MoveNext()) routines[i] = (routine, Until(routine));
                else routines.RemoveAt(i--);
            }
            foreach (var body in Object.FindObjectsByType<Rigidbody2D>(FindObjectsSortMode.None))
                body.transform.position += (Vector3)(body.linearVelocity * dt);
            var boxes = Object.FindObjectsByType<Collider2D>(FindObjectsSortMode.None);
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < boxes.Length; i++)
                for (int j = i + 1; j < boxes.Length; j++)
                {
                    Collider2D a = boxes[i], b = boxes[j];
                    Vector3 d = a.transform.position - b.transform.position;
                    // Any two overlapping boxes trigger, with no Rigidbody2D needed, and only
                    // entry is sent; Unity needs a Rigidbody2D on one of them and also sends stay
                    // and exit messages.
                    if (MathF.Abs(d.x) >= (a.size.x + b.size.x) / 2 || MathF.Abs(d.y) >= (a.size.y + b.size.y) / 2) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    SendAll(a.gameObject, "OnTriggerEnter2D", b);
                    SendAll(b.gameObject, "OnTriggerEnter2D", a);
                }
            touching = now;
        }
    }
}

namespace UnityEngine.UI
{
    /// <summary>
    /// A plain field; Unity's Slider clamps value to its minValue to maxValue range.
    /// </summary>
    public class Slider : Component { public float value; }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static Action build; // the start's scene builder
        /// <summary>
        /// Loads at once within the call; Unity finishes a LoadScene in the next frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            PlayerLoop.objects.Clear();
            PlayerLoop.routines.Clear();
            PlayerLoop.touching.Clear();
            build();
            foreach (var b in Object.FindObjectsByType<MonoBehaviour>(FindObjectsSortMode.None)) PlayerLoop.Send(b, "Awake");
        }
    }
}

namespace UnityEngine.InputSystem
{
    public class PlayerInput : Component { public int playerIndex; }

    public static class InputAction
    {
        public readonly struct CallbackContext
        {
            readonly object value;
            public CallbackContext(object value) => this.value = value;
            public T ReadValue<T>() => (T)value;
            public bool ReadValueAsButton() => (bool)value;
        }
    }
}
