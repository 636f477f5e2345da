// The engine stand-in's own loop (not a Unity API): what the host calls to play the engine's part.
// It keeps every object, sends the lifecycle messages by name as Unity does, runs frames (input,
// Update, coroutines, tweens, fixed steps, destroys, scene loads) and loads the scenes that the host
// registers as builders.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Component> components = new List<Component>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<Object> toDestroy = new List<Object>();
        static List<Action> nextFrame = new List<Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static List<Component> pendingAwake;
        static string sceneToLoad;
        internal static string activeScene = string.Empty;
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        static float fixedTime;

        /// <summary>Whether Debug.Log and the others print to the console (the log event fires either way).</summary>
        public static bool PrintLog { get; set; } = true;

        /// <summary>Set by Application.Quit.</summary>
        public static bool HasQuit { get; internal set; }

        /// <summary>Raised for each sound that starts (the source, its clip, and whether it loops).</summary>
        public static event Action<AudioSource, AudioClip, bool> SoundPlayed;

        internal static void OnSound(AudioSource source, AudioClip clip, bool loop)
        {
            if (SoundPlayed != null) SoundPlayed(source, clip, loop);
        }

        public static void RegisterScene(string name, Action builder) { scenes[name] = builder; }

        /// <summary>Runs an action at the start of the next frame.</summary>
        public static void NextFrame(Action action) { nextFrame.Add(action); }

        /// <summary>Marks a built object as a prefab: kept out of the scene, only copied by Instantiate.</summary>
        public static void MakePrefab(GameObject prefab)
        {
            prefab.isPrefab = true;
            roots.Remove(prefab);
        }

        /// <summary>Loads a scene at once, as the first scene of a start.</summary>
        public static void StartScene(string name)
        {
            sceneToLoad = name;
            LoadPendingScene();
        }

        /// <summary>Runs the builder with Awake held back until every object in it is set up.</summary>
        public static void Build(Action builder)
        {
            bool outer = pendingAwake == null;
            if (outer) pendingAwake = new List<Component>();
            try
            {
                builder();
            }
            finally
            {
                if (outer)
                {
                    List<Component> added = pendingAwake;
                    pendingAwake = null;
                    foreach (Component c in added) Wake(c);
                }
            }
        }

        /// <summary>Runs one frame of dt seconds; input runs first, as the engine's input stage.</summary>
        public static void Frame(float dt, Action input = null)
        {
            Time.unscaledDeltaTime = dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;

            foreach (AsyncOperation load in loads) load.progress = 0.9f;
            AsyncOperation due = loads.FirstOrDefault();
            List<Action> actions = nextFrame;
            nextFrame = new List<Action>();
            foreach (Action action in actions) Safe(action);

            RunStarts();
            if (input != null) Safe(input);
            RunStarts();

            Send("Update", c => c.started);
            Send("LateUpdate", c => c.started);
            // Coroutines advance after LateUpdate here; Unity resumes those waiting on yield
            // return null after Update and before LateUpdate.
            foreach (MonoBehaviour behaviour in LiveBehaviours())
            {
                if (!behaviour.gameObject.activeInHierarchy) continue;
                foreach (Coroutine coroutine in behaviour.coroutines.ToArray())
                {
                    if (!behaviour.coroutines.Contains(coroutine)) continue;
                    Safe(coroutine.Step);
                    if (coroutine.done) behaviour.coroutines.Remove(coroutine);
                }
            }
            Safe(LeanTween.Update);

            // Fixed steps and physics run after this frame's Update, LateUpdate, coroutines and
            // tweens here, while in Unity they come before Update; the number of steps per frame
            // is also uncapped, where Unity limits the catch-up time through
            // Time.maximumDeltaTime.
            fixedTime += Time.deltaTime;
            float frameDelta = Time.deltaTime;
            while (fixedTime >= Time.fixedDeltaTime)
            {
                fixedTime -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Send("FixedUpdate", c => c.started);
                Physics2D.Step(Time.fixedDeltaTime);
            }
            Time.deltaTime = frameDelta;

            DestroyQueued();
            if (sceneToLoad == null && due != null) sceneToLoad = due.sceneName;
            if (sceneToLoad != null) LoadPendingScene();
            Input.EndFrame();
        }

        /// <summary>Sends OnApplicationFocus to every active behaviour.</summary>
        public static void Focus(bool focus)
        {
            foreach (MonoBehaviour b in LiveBehaviours().Where(b => b.isActiveAndEnabled).ToArray())
            {
                Call(b, "OnApplicationFocus", focus);
            }
        }

        /// <summary>Clears everything: objects, scenes, time, input, prefs and the other stand-ins' state.</summary>
        public static void Reset()
        {
            foreach (GameObject root in roots.ToArray()) DestroyNow(root);
            roots.Clear();
            components.Clear();
            scenes.Clear();
            toDestroy.Clear();
            nextFrame.Clear();
            loads.Clear();
            pendingAwake = null;
            sceneToLoad = null;
            activeScene = string.Empty;
            fixedTime = 0;
            HasQuit = false;
            SoundPlayed = null;
            Time.Reset();
            Input.Reset();
            Resources.Reset();
            PlayerPrefs.Reset();
            Physics2D.Reset();
            StandInState.Reset();
        }

        public static IEnumerable<GameObject> Roots() { return roots.Where(r => !r.destroyed).ToArray(); }

        /// <summary>
        /// The object at a path of names from a root ("Canvas/TopPanel/Shop"), active or not;
        /// "Name#2" is the second child of that name.
        /// </summary>
        public static Transform FindPath(Transform start, string path)
        {
            string[] parts = path.Split('/');
            if (start.name != parts[0]) return null;
            Transform current = start;
            for (int i = 1; i < parts.Length && current != null; i++)
            {
                string[] name = parts[i].Split('#');
                int index = name.Length > 1 ? int.Parse(name[1]) - 1 : 0;
                current = current.children.Where(c => c.name == name[0] && !c.destroyed).Skip(index).FirstOrDefault();
            }
            return current;
        }

        public static GameObject FindPath(string path)
        {
            foreach (GameObject root in Roots())
            {
                Transform found = FindPath(root.transform, path);
                if (found != null) return found.gameObject;
            }
            return null;
        }

        internal static void RequestScene(string name) { sceneToLoad = name; }

        internal static IEnumerable<Component> LiveComponents() { return components.Where(c => !c.destroyed && !c.gameObject.destroyed); }

        static IEnumerable<MonoBehaviour> LiveBehaviours() { return LiveComponents().OfType<MonoBehaviour>().ToArray(); }

        internal static void RegisterObject(GameObject go) { roots.Add(go); }

        internal static void RootChanged(GameObject go, bool isRoot)
        {
            if (isRoot) roots.Add(go);
            else roots.Remove(go);
        }

        internal static void ComponentAdded(Component c)
        {
            components.Add(c);
            if (pendingAwake != null) pendingAwake.Add(c);
            else Wake(c);
        }

        /// <summary>Awake, then OnEnable, for a behaviour whose object is active.</summary>
        static void Wake(Component c)
        {
            var b = c as MonoBehaviour;
            if (b == null || b.awoken || b.destroyed || !b.gameObject.activeInHierarchy) return;
            b.awoken = true;
            Call(b, "Awake");
            if (b.enabled && !b.destroyed) Call(b, "OnEnable");
        }

        internal static void SendEnable(GameObject go)
        {
            if (pendingAwake != null) return;
            foreach (MonoBehaviour b in go.GetComponentsInChildren<MonoBehaviour>(false))
            {
                if (!b.awoken) Wake(b);
                else if (b.enabled) Call(b, "OnEnable");
            }
        }

        internal static void SendDisable(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (MonoBehaviour b in go.GetComponentsInChildren<MonoBehaviour>(false))
            {
                b.coroutines.Clear();
                if (b.awoken && b.enabled) Call(b, "OnDisable");
            }
        }

        internal static void SendEnabledChange(MonoBehaviour b, bool enabled)
        {
            if (pendingAwake != null) return;
            if (!b.awoken) Wake(b);
            else Call(b, enabled ? "OnEnable" : "OnDisable");
        }

        static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (MonoBehaviour b in LiveBehaviours())
                {
                    if (b.started || !b.awoken || !b.isActiveAndEnabled || b.destroyed || toDestroy.Contains(b)) continue;
                    b.started = true;
                    any = true;
                    Call(b, "Start");
                }
            }
        }

        static void Send(string message, Func<MonoBehaviour, bool> when)
        {
            foreach (MonoBehaviour b in LiveBehaviours())
            {
                if (b.destroyed || !b.isActiveAndEnabled || !when(b) || toDestroy.Contains(b)) continue;
                Call(b, message);
            }
        }

        internal static void SendMessage(MonoBehaviour b, string message) { Call(b, message); }

        internal static void SendCollision(GameObject go, Collision2D collision)
        {
            foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
            {
                if (b.isActiveAndEnabled) Call(b, "OnCollisionEnter2D", collision);
            }
        }

        /// <summary>Calls a message method by name, searching base classes too, as Unity does.</summary>
        static void Call(MonoBehaviour target, string message, params object[] args)
        {
            MethodInfo method = FindMethod(target.GetType(), message);
            if (method == null) return;
            object[] passed = method.GetParameters().Length == 0 ? null : args;
            try
            {
                method.Invoke(target, passed);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            MethodInfo found;
            if (methods.TryGetValue((type, name), out found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                if (found != null) break;
            }
            methods[(type, name)] = found;
            return found;
        }

        static void Safe(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        internal static void QueueDestroy(Object obj)
        {
            if (!toDestroy.Contains(obj)) toDestroy.Add(obj);
        }

        static void DestroyQueued()
        {
            Object[] queued = toDestroy.ToArray();
            toDestroy.Clear();
            foreach (Object obj in queued)
            {
                if (obj.destroyed) continue;
                var go = obj as GameObject;
                if (go != null)
                {
                    DestroyNow(go);
                    continue;
                }
                var c = obj as Component;
                if (c == null)
                {
                    obj.destroyed = true;
                    continue;
                }
                var b = c as MonoBehaviour;
                if (b != null && b.awoken)
                {
                    if (b.enabled && b.gameObject.activeInHierarchy) Call(b, "OnDisable");
                    Call(b, "OnDestroy");
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                components.Remove(c);
            }
        }

        static void DestroyNow(GameObject go)
        {
            if (go.destroyed) return;
            foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
            foreach (Component c in go.components.ToArray())
            {
                var b = c as MonoBehaviour;
                // Destroying an object sends only OnDestroy here; Unity first sends OnDisable to
                // each enabled behaviour of an active object. Scene loads destroy through this
                // path too.
                if (b != null && b.awoken) Call(b, "OnDestroy");
                c.destroyed = true;
                components.Remove(c);
            }
            go.destroyed = true;
            if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
            roots.Remove(go);
        }

        static void LoadPendingScene()
        {
            string name = sceneToLoad;
            sceneToLoad = null;
            Action builder;
            if (!scenes.TryGetValue(name, out builder))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (GameObject root in roots.ToArray())
            {
                if (!root.dontDestroy) DestroyNow(root);
            }
            toDestroy.Clear();
            activeScene = name;
            foreach (AsyncOperation load in loads)
            {
                load.progress = 1f;
                load.isDone = true;
            }
            loads.Clear();
            Build(builder);
        }
    }
}
