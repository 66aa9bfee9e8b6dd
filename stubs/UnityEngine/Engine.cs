// Stand-in for the engine's player loop: scenes, frames, messages, coroutines and deferred destroys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal class SceneData { public string name; }

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public object wait;
            public int startFrame;
            public float resumeTime;
            public bool done;
        }

        internal static SceneData activeScene = new SceneData { name = "" };
        internal static readonly SceneData persistentScene = new SceneData { name = "DontDestroyOnLoad" };
        internal static readonly List<GameObject> allObjects = new List<GameObject>();
        internal static readonly List<(Object target, float due)> destroyQueue = new List<(Object, float)>();
        internal static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal static float time;
        internal static int frameCount;
        internal static string pendingScene;
        internal static AsyncOperation pendingAsync;

        internal static void Reset()
        {
            foreach (GameObject go in allObjects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            allObjects.Clear();
            destroyQueue.Clear();
            sceneBuilders.Clear();
            routines.Clear();
            activeScene = new SceneData { name = "" };
            time = 0;
            frameCount = 0;
            pendingScene = null;
            pendingAsync = null;
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Advance(routine);
        }

        static void Advance(Routine routine)
        {
            if (!routine.body.MoveNext())
            {
                routine.done = true;
                return;
            }
            routine.wait = routine.body.Current;
            routine.startFrame = frameCount;
            if (routine.wait is WaitForSeconds w) routine.resumeTime = time + w.seconds;
        }

        static bool Ready(Routine routine) => routine.wait switch
        {
            WaitForSeconds _ => time >= routine.resumeTime - 1e-4f,
            AsyncOperation op => op.isDone,
            _ => frameCount > routine.startFrame,
        };

        /// <summary>An object that left the active hierarchy stops its coroutines and will see OnEnable again.</summary>
        internal static void Deactivated(GameObject go)
        {
            var gone = new HashSet<GameObject>(Hierarchy(go));
            foreach (GameObject g in gone)
                foreach (Component c in g.components) c.enableNotified = false;
            foreach (Routine r in routines)
                if (gone.Contains(r.owner.gameObject)) r.done = true;
        }

        static IEnumerable<GameObject> Hierarchy(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToArray())
                foreach (GameObject g in Hierarchy(child.gameObject)) yield return g;
        }

        static void DestroyNow(Object target)
        {
            if (target is GameObject go)
            {
                go.transform.parent?.children.Remove(go.transform);
                foreach (GameObject g in Hierarchy(go).ToList())
                {
                    g.destroyed = true;
                    foreach (Component c in g.components) c.destroyed = true;
                }
                routines.RemoveAll(r => r.owner.gameObject.destroyed);
            }
            else if (target is Component c && !(c is Transform))
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                routines.RemoveAll(r => r.owner == c);
            }
        }

        static void SwitchScene(string name)
        {
            foreach (GameObject go in allObjects.Where(g => g.scene == activeScene && g.transform.parent == null).ToList())
                DestroyNow(go);
            allObjects.RemoveAll(g => g.destroyed);
            activeScene = new SceneData { name = name };
            sceneBuilders[name]();
        }

        static void Send(Component c, string message)
        {
            Type type = c.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
                messages[(type, message)] = method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            method?.Invoke(c, null);
        }

        static bool Live(Component c) => !c.destroyed && c.gameObject.activeInHierarchy && (c.gameObject.scene == activeScene || c.gameObject.scene == persistentScene);

        internal static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            time += deltaTime;
            frameCount++;

            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                pendingAsync = null;
                SwitchScene(name);
            }
            else if (pendingAsync != null)
            {
                AsyncOperation op = pendingAsync;
                if (op.progress >= 0.9f && op.allowSceneActivation)
                {
                    pendingAsync = null;
                    SwitchScene(op.sceneName);
                    op.progress = 1f;
                    op.isDone = true;
                }
                else op.progress = 0.9f;
            }

            List<MonoBehaviour> scripts = allObjects.ToList().SelectMany(g => g.components).OfType<MonoBehaviour>().Where(Live).ToList();
            foreach (MonoBehaviour c in scripts)
            {
                if (!Live(c)) continue;
                // Awake and OnEnable wait for the next Frame here, unlike Unity, which runs them
                // inside AddComponent on an active object.
                if (!c.awoken) { c.awoken = true; Send(c, "Awake"); }
                if (!c.enableNotified) { c.enableNotified = true; Send(c, "OnEnable"); }
            }
            foreach (MonoBehaviour c in scripts)
                if (!c.started && Live(c)) { c.started = true; Send(c, "Start"); }
            // Only Awake, OnEnable, Start, Update and LateUpdate are ever sent. Unlike Unity,
            // there is no FixedUpdate, OnDisable or OnDestroy, even when an object is deactivated
            // or destroyed.
            foreach (MonoBehaviour c in scripts)
                if (c.started && Live(c)) Send(c, "Update");
            foreach (Routine r in routines.ToList())
                if (!r.done && Ready(r) && Live(r.owner)) Advance(r);
            routines.RemoveAll(r => r.done);
            foreach (MonoBehaviour c in scripts)
                if (c.started && Live(c)) Send(c, "LateUpdate");

            foreach (var entry in destroyQueue.Where(e => e.due <= time + 1e-4f).ToList())
            {
                destroyQueue.Remove(entry);
                DestroyNow(entry.target);
            }
            allObjects.RemoveAll(g => g.destroyed);
        }
    }
}
