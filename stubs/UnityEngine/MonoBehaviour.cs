// Stand-in for the Unity engine's script lifecycle: MonoBehaviour (coroutines, Invoke), Time and the
// frame loop that the host drives (EngineLoop): Awake on creation or first activation, OnEnable,
// Start before the first Update, Update every frame, then coroutines and due invokes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal readonly List<KeyValuePair<float, string>> invokes = new List<KeyValuePair<float, string>>();

        /// <summary>Runs the routine at once up to its first yield; `yield return null` or 0 waits a frame.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine(routine);
            coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopAllCoroutines()
        {
            foreach (var coroutine in coroutines) coroutine.routine = null;
            coroutines.Clear();
        }

        public void Invoke(string methodName, float time)
        {
            invokes.Add(new KeyValuePair<float, string>(Time.time + time, methodName));
        }
    }

    public sealed class Coroutine
    {
        internal IEnumerator routine;
        internal readonly int startFrame = EngineLoop.frameCount;

        internal Coroutine(IEnumerator routine)
        {
            this.routine = routine;
        }

        internal bool done { get { return routine == null; } }

        /// <summary>Runs to the next yield; an exception is logged and ends the routine.</summary>
        internal void Step()
        {
            try
            {
                if (!routine.MoveNext()) routine = null;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                routine = null;
            }
        }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float time;
    }

    /// <summary>The engine's part that the host calls: load a scene, run frames.</summary>
    public static class EngineLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static bool loading;
        internal static int frameCount;
        static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

        /// <summary>
        /// Objects made inside build are the scene: once it returns, every active one gets Awake and
        /// OnEnable, in the order they were made.
        /// </summary>
        public static void LoadScene(Action build)
        {
            loading = true;
            try
            {
                build();
            }
            finally
            {
                loading = false;
            }
            foreach (var go in objects.ToList())
            {
                if (!go.activeInHierarchy) continue;
                foreach (var behaviour in go.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList()) Wake(behaviour);
            }
        }

        /// <summary>A prefab asset: its hierarchy stays out of the scene and only its clones run.</summary>
        public static GameObject NewPrefab(string name)
        {
            var go = new GameObject(name);
            go.isAsset = true;
            return go;
        }

        /// <summary>
        /// One frame: Start where due, Update, then coroutines (those started in this frame have
        /// already run to their first yield), then due invokes.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            frameCount++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            var behaviours = Running().ToList();
            foreach (var behaviour in behaviours)
            {
                if (behaviour.started || !Runs(behaviour)) continue;
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (var behaviour in behaviours)
            {
                if (Runs(behaviour)) Call(behaviour, "Update");
            }
            foreach (var behaviour in Running().ToList())
            {
                foreach (var coroutine in behaviour.coroutines.ToList())
                {
                    if (!behaviour.gameObject.activeInHierarchy) break;
                    if (!coroutine.done && coroutine.startFrame < frameCount) coroutine.Step();
                }
                behaviour.coroutines.RemoveAll(c => c.done);
                foreach (var due in behaviour.invokes.Where(i => i.Key <= Time.time).ToList())
                {
                    behaviour.invokes.Remove(due);
                    Call(behaviour, due.Value);
                }
            }
        }

        static IEnumerable<MonoBehaviour> Running()
        {
            return objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<MonoBehaviour>());
        }

        static bool Runs(MonoBehaviour behaviour)
        {
            return behaviour.enabled && !behaviour.destroyed && behaviour.gameObject.activeInHierarchy;
        }

        internal static void Wake(MonoBehaviour behaviour)
        {
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake");
            }
            if (behaviour.enabled && behaviour.gameObject.activeInHierarchy) Call(behaviour, "OnEnable");
        }

        internal static void HierarchyChanged(GameObject go, bool was)
        {
            if (loading || was == go.activeInHierarchy) return;
            if (was)
            {
                Deactivate(go, true);
            }
            else
            {
                foreach (var each in go.Tree().Where(g => g.activeInHierarchy).ToList())
                {
                    foreach (var behaviour in each.components.OfType<MonoBehaviour>().ToList()) Wake(behaviour);
                }
            }
        }

        /// <summary>Scripts of objects that were active get OnDisable and lose their coroutines.</summary>
        internal static void Deactivate(GameObject go, bool root)
        {
            if (!root && !go.activeSelf) return;
            foreach (var behaviour in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (behaviour.awoken && behaviour.enabled) Call(behaviour, "OnDisable");
                behaviour.StopAllCoroutines();
            }
            foreach (var child in go.transform.children.ToList()) Deactivate(child.gameObject, false);
        }

        /// <summary>
        /// Calls a parameterless method by name, private ones included, on the most derived class; as
        /// in Unity, an exception it throws is logged and the frame goes on.
        /// </summary>
        internal static void Call(MonoBehaviour behaviour, string name)
        {
            if (behaviour == null) return;
            try
            {
                Find(behaviour.GetType(), name)?.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        /// <summary>Whether the script has a method of that name (what a message reaches).</summary>
        public static bool Handles(MonoBehaviour behaviour, string name)
        {
            return Find(behaviour.GetType(), name) != null;
        }

        static MethodInfo Find(Type type, string name)
        {
            var key = new KeyValuePair<Type, string>(type, name);
            if (!methods.TryGetValue(key, out var method))
            {
                for (; method == null && type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                methods[key] = method;
            }
            return method;
        }
    }
}
