// Stand-in for the Unity player's frame loop and scene loading, which the program that plays the
// engine's part drives. Not Unity's code: the lifecycle that the scripts in src/ rest on.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        // The scenes by build index, and the host's builder of a scene's objects.
        public static string[] buildList;
        public static Action<string> buildScene;

        internal static string activeScene, pendingScene;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static int frameCount;

        public static IEnumerable<GameObject> Objects => objects.Where(g => g != null).ToList();
        public static IEnumerable<MonoBehaviour> Scripts => Live();

        // True while a scene waits to load, a script waits to start or a coroutine runs.
        public static bool Busy => pendingScene != null || coroutines.Count > 0 || Live().Any(b => !b.started);

        // Destroys everything and opens the first scene of the build list.
        public static void Reset()
        {
            objects.ForEach(Object.Destroy);
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            Time.time = 0;
            SceneManager.LoadScene(0);
            LoadPending();
        }

        // One frame: Start for new scripts, Update, then the coroutines, then a scene that was asked for.
        public static void Frame(float deltaTime)
        {
            frameCount++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            foreach (var b in Live().Where(b => !b.started)) { b.started = true; Call(b, "Start"); }
            foreach (var b in Live().Where(b => b.started)) Call(b, "Update");
            foreach (var c in coroutines.ToList())
            {
                if (c.owner == null) coroutines.Remove(c);
                else if (frameCount >= c.frame && Time.time >= c.until) Step(c);
            }
            LoadPending();
        }

        public static void Quit() => Live().ForEach(b => Call(b, "OnApplicationQuit"));

        static List<MonoBehaviour> Live() => behaviours.Where(b => b != null && b.gameObject.activeSelf).ToList();

        static void LoadPending()
        {
            if (pendingScene == null) return;
            objects.Where(g => !g.kept).ToList().ForEach(Object.Destroy);
            objects.RemoveAll(g => g == null);
            behaviours.RemoveAll(b => b == null);
            coroutines.RemoveAll(c => c.owner == null);
            activeScene = pendingScene;
            pendingScene = null;
            buildScene(activeScene);
        }

        internal static void Awake(MonoBehaviour b)
        {
            if (b.awoken) return;
            b.awoken = true;
            behaviours.Add(b);
            Call(b, "Awake");
        }

        internal static void Step(Coroutine c)
        {
            if (!Run(c.routine.MoveNext)) { coroutines.Remove(c); return; }
            c.frame = frameCount + 1;
            c.until = Time.time + (c.routine.Current is WaitForSecondsRealtime w ? w.seconds : 0);
        }

        static void Call(MonoBehaviour b, string method)
        {
            var m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            if (m != null) Run(() => { m.Invoke(b, null); return true; });
        }

        // As in Unity, an exception in a script is logged and the frame goes on.
        static bool Run(Func<bool> f)
        {
            try { return f(); }
            catch (Exception e) { Console.Error.WriteLine((e as TargetInvocationException)?.InnerException ?? e); return false; }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public string name { get; internal set; } }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
        public static void LoadScene(string sceneName) { Engine.pendingScene = sceneName; }
        public static void LoadScene(int sceneBuildIndex) { Engine.pendingScene = Engine.buildList[sceneBuildIndex]; }
    }
}

// Stand-in for Unity's UI: a Text holds its string.
namespace UnityEngine.UI
{
    public class Text : Component { public string text = ""; }
}

// Empty stand-ins for namespaces that some scripts name in a using line and do not use.
namespace TMPro { }
namespace UnityEngine.Rendering { }
