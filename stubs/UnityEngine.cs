// Stand-in for the Unity engine, which is a host program that is not here and is not rebuilt.
// Not Unity's code: only the members that src/ calls, with the behaviour that the scripts rest on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed, kept;

        // As in Unity, a destroyed object compares equal to null.
        static bool Alive(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a is null || b is null ? !Alive(a) && !Alive(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object obj)
        {
            // Unity defers destruction to the end of the frame and destroys a component passed
            // alone; here a GameObject and its components are marked destroyed at once, and any
            // other object is ignored.
            if (obj is GameObject g) { g.destroyed = true; g.components.ForEach(c => c.destroyed = true); }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            // Only a GameObject is kept here; Unity, given a component, keeps its GameObject.
            if (target is GameObject g) g.kept = true;
        }
    }

    public enum PrimitiveType { Cube }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;
        public Transform transform { get; }
        public bool activeSelf => active;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g != null && g.active && g.name == name);

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            var g = new GameObject(type.ToString());
            // Unity also gives a primitive a mesh filter and a collider; here it gets only a
            // Renderer.
            g.AddComponent<Renderer>();
            return g;
        }

        // A script added to an active object awakes at once; on an inactive one, when it is set active.
        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            if (active && c is MonoBehaviour b) Engine.Awake(b);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            active = value;
            if (value) components.OfType<MonoBehaviour>().ToList().ForEach(Engine.Awake);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
    }

    public class Transform : Component
    {
        public Vector3 position, localEulerAngles, localScale = new Vector3(1, 1, 1);

        public void SetPositionAndRotation(Vector3 position, Quaternion rotation)
        {
            // The rotation argument is ignored and the angles are zeroed, unlike Unity, which
            // applies the given rotation.
            this.position = position;
            localEulerAngles = new Vector3(0, 0, 0);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        public static void print(object message) => Console.WriteLine(message);

        // Runs the coroutine up to its first yield at once, then on the frames that it waits for.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(c);
            Engine.Step(c);
            return c;
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int frame;
        internal float until;
    }

    public class WaitForSecondsRealtime
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material shared;
        bool own;

        // As in Unity, the first read gives this renderer its own copy of the material.
        public Material material
        {
            get { if (!own && shared != null) { shared = new Material(shared); own = true; } return shared; }
            set { shared = value; own = false; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public bool flipX;
    }

    public class Material : Object
    {
        public Color color = new Color(1, 1, 1, 1);
        public Material() { }
        public Material(Material source) { name = source.name; color = source.color; }
    }

    public class Animator : Component
    {
        readonly HashSet<string> triggers = new HashSet<string>();
        public void SetTrigger(string name) => triggers.Add(name);
        public void ResetTrigger(string name) => triggers.Remove(name);
    }

    public class Light : Component { }
    public class ParticleSystem : Component { }
    public class Sprite : Object { }
    public class TextAsset : Object { public string text { get; internal set; } }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static float Distance(Vector3 a, Vector3 b) => (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => new Vector3(Mathf.Lerp(a.x, b.x, t), Mathf.Lerp(a.y, b.y, t), Mathf.Lerp(a.z, b.z, t));
        public override string ToString() => $"({x}, {y}, {z})";
    }

    /// <summary>
    /// identity here is the default struct, unlike Unity's, whose w is 1.
    /// </summary>
    public struct Quaternion { public static Quaternion identity => new Quaternion(); }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public static class Mathf
    {
        public const float Epsilon = float.Epsilon;
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
        public static float Floor(float f) => (float)Math.Floor(f);
        public static int FloorToInt(float f) => (int)Math.Floor(f);
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Application
    {
        // The save folder: the PERSISTENT_DATA_PATH environment variable, read at each use, or a folder under the home.
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".pillar-miner");
                Directory.CreateDirectory(path);
                return path;
            }
        }
    }

    // Loads from the Resources folder copied beside the program: a .txt file as a TextAsset, an image as a Sprite.
    public static class Resources
    {
        public static Object Load(string path)
        {
            var dir = new DirectoryInfo(Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path)));
            var file = dir.Exists ? dir.GetFiles(Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file == null) return null;
            if (file.Extension == ".txt") return new TextAsset { name = path, text = File.ReadAllText(file.FullName) };
            return new Sprite { name = path };
        }

        public static T Load<T>(string path) where T : Object => Load(path) as T;
    }
}
