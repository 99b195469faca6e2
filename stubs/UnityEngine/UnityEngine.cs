// A plain stand-in for the Unity engine, so that the game's scripts build and run on .NET.
// It holds only what src/ calls, plus Host, which does the engine's part of running a scene
// frame by frame. Nothing is drawn and no sound is played.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum KeyCode
    {
        A, D, LeftArrow, RightArrow, Space, Escape
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 left => new Vector3(-1, 0, 0);
        public static Vector3 right => new Vector3(1, 0, 0);

        public static Vector3 operator *(float d, Vector3 a) => new Vector3(d * a.x, d * a.y, d * a.z);
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w) => (this.x, this.y, this.z, this.w) = (x, y, z, w);
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => Math.Min(Math.Max(value, min), max);
    }

    public static class Time
    {
        /// <summary>
        /// Unity measures deltaTime per frame and exposes it read-only; here it is a fixed,
        /// writable 1/60 s that Host adds to its clock every frame.
        /// </summary>
        public static float deltaTime = 1f / 60f; // the host's frame length
    }

    public static class Application
    {
        public static bool quit_called;

        public static void Quit() => quit_called = true;
    }

    public static class Input
    {
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> pressed = new HashSet<KeyCode>();

        public static bool GetKey(string name) => GetKey(Enum.Parse<KeyCode>(name, true));
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
    }

    public class WaitForSeconds
    {
        public float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class Transform
    {
        public Vector3 position;
        public Quaternion rotation;
    }

    public class GameObject
    {
        public string tag;
        public Transform transform = new Transform();
        public List<Component> components = new List<Component>();

        public GameObject(string tag)
        {
            // The string becomes the tag here, while Unity's new GameObject(name) sets the name
            // and leaves the tag Untagged.
            this.tag = tag;
            Host.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public static GameObject FindGameObjectWithTag(string tag) => Host.objects.FirstOrDefault(o => o.tag == tag);
    }

    public class Component
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine) => Host.Step(routine);
    }

    public class Collider : Behaviour
    {
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public class BoxCollider : Collider { }

    public class SpriteRenderer : Behaviour { }

    public class AudioSource : Behaviour
    {
        public int play_count;

        public void Play() => play_count++;
    }

    public class Animator : Behaviour
    {
        public Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public Dictionary<string, int> ints = new Dictionary<string, int>();

        public bool GetBool(string name) => bools.GetValueOrDefault(name);
        public void SetBool(string name, bool value) => bools[name] = value;
        public int GetInteger(string name) => ints.GetValueOrDefault(name);
        public void SetInteger(string name, int value) => ints[name] = value;
        // a trigger stays set, as nothing here consumes it
        public void SetTrigger(string name) => bools[name] = true;
    }

    // The engine's part: the scene's objects, the frame loop and the waiting coroutines.
    public static class Host
    {
        public static List<GameObject> objects = new List<GameObject>();
        private static List<(IEnumerator routine, double wake)> waiting = new List<(IEnumerator, double)>();
        private static double time;

        public static void Reset()
        {
            objects.Clear();
            waiting.Clear();
            time = 0;
            Input.held.Clear();
            Application.quit_called = false;
        }

        // Runs one frame with these keys held: Start, Update, OnTriggerStay, then the coroutines.
        public static void Frame(params KeyCode[] keys)
        {
            time += Time.deltaTime;
            Input.pressed = new HashSet<KeyCode>(keys.Except(Input.held));
            Input.held = new HashSet<KeyCode>(keys);

            foreach (MonoBehaviour script in Scripts(objects))
            {
                if (!script.started)
                {
                    script.started = true;
                    Call(script, "Start");
                }
            }
            foreach (MonoBehaviour script in Scripts(objects))
            {
                Call(script, "Update");
            }

            List<Collider> colliders = objects.SelectMany(o => o.components).OfType<Collider>().Where(c => c.enabled).ToList();
            foreach (Collider a in colliders)
            {
                foreach (Collider b in colliders)
                {
                    // Unity calls OnTriggerStay only when a trigger collider and a Rigidbody are
                    // involved; this stub calls it for any two enabled colliders whose x ranges
                    // overlap, ignoring y and z.
                    if (a.gameObject != b.gameObject && Math.Abs(a.transform.position.x - b.transform.position.x) < (a.size.x + b.size.x) / 2)
                    {
                        foreach (MonoBehaviour script in Scripts(new[] { a.gameObject }))
                        {
                            Call(script, "OnTriggerStay", b);
                        }
                    }
                }
            }

            foreach (var wait in waiting.ToList())
            {
                if (time >= wait.wake)
                {
                    waiting.Remove(wait);
                    Step(wait.routine);
                }
            }
        }

        // Runs a coroutine to its next yield and keeps it waiting there.
        internal static void Step(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                // Unity also accepts null and other yield values; here anything but a
                // WaitForSeconds makes the cast throw.
                waiting.Add((routine, time + ((WaitForSeconds)routine.Current).seconds));
            }
        }

        private static List<MonoBehaviour> Scripts(IEnumerable<GameObject> list) =>
            list.SelectMany(o => o.components).OfType<MonoBehaviour>().Where(s => s.enabled).ToList();

        private static void Call(MonoBehaviour script, string name, params object[] args)
        {
            script.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, args);
        }
    }
}
