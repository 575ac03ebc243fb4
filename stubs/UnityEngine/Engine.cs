// Stand-in for Unity's player loop (the host side, which the game never names): the world's root
// objects, the frame (Start, Update, tweens, coroutines, end-of-frame destroys, scene switch),
// lifecycle messages called by name, activation, destruction, the project root and the settings
// the host or tests may set (persistent data folder, web redirect).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine.StandIn
{
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static string pendingScene;
        static string root;
        static string persistentDataPath;

        /// <summary>Runs once a frame after Update (the tween stand-in registers here).</summary>
        public static event Action<float> Updating;

        /// <summary>Set by Application.Quit: the host ends its loop.</summary>
        public static bool QuitRequested;

        /// <summary>`origin=target;origin=target`, from UNITY_WEB_REDIRECT unless set here.</summary>
        public static string WebRedirect = Environment.GetEnvironmentVariable("UNITY_WEB_REDIRECT");

        public static string ProjectRoot
        {
            get
            {
                if (root == null)
                {
                    root = Environment.GetEnvironmentVariable("GAME_PROJECT_ROOT") ?? FindRoot(Directory.GetCurrentDirectory()) ?? FindRoot(AppContext.BaseDirectory);
                }
                return root;
            }
            set { root = value; }
        }

        static string FindRoot(string dir)
        {
            for (; dir != null; dir = Path.GetDirectoryName(dir))
            {
                if (Directory.Exists(Path.Combine(dir, "Scenes")) && Directory.Exists(Path.Combine(dir, "src")))
                {
                    return dir;
                }
            }
            return null;
        }

        public static string PersistentDataPath
        {
            get
            {
                if (persistentDataPath == null)
                {
                    persistentDataPath = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH")
                        ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "cardgame-standin");
                }
                Directory.CreateDirectory(persistentDataPath);
                return persistentDataPath;
            }
            set { persistentDataPath = value; }
        }

        /// <summary>All objects of the running world, in hierarchy order: the scene's, then DontDestroyOnLoad ones.</summary>
        public static List<GameObject> Hierarchy(bool activeOnly)
        {
            List<GameObject> list = new List<GameObject>();
            foreach (bool kept in new bool[] { false, true })
            {
                foreach (GameObject g in roots.ToArray())
                {
                    if (g.keepOnLoad == kept)
                    {
                        Walk(g, list, activeOnly);
                    }
                }
            }
            return list;
        }

        static void Walk(GameObject g, List<GameObject> list, bool activeOnly)
        {
            if (activeOnly && !g.activeInHierarchy)
            {
                return;
            }
            list.Add(g);
            foreach (Transform child in g.transform.children)
            {
                Walk(child.gameObject, list, activeOnly);
            }
        }

        internal static GameObject FindActive(GameObject g, string name)
        {
            if (!g.activeInHierarchy)
            {
                return null;
            }
            if (g.name == name)
            {
                return g;
            }
            foreach (Transform child in g.transform.children)
            {
                GameObject found = FindActive(child.gameObject, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>Calls a parameterless method by name, as Unity sends its messages; exceptions are logged.</summary>
        internal static MethodInfo Method(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo method;
            if (!methods.TryGetValue(key, out method))
            {
                for (Type t = type; method == null && t != typeof(Component); t = t.BaseType)
                {
                    method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                methods[key] = method;
            }
            return method;
        }

        internal static object Call(Component target, string name)
        {
            MethodInfo method = Method(target.GetType(), name);
            if (method == null)
            {
                return null;
            }
            try
            {
                return method.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
                return null;
            }
        }

        internal static void Wake(Behaviour b)
        {
            b.awoken = true;
            Call(b, "Awake");
            if (b.enabled && b.gameObject.activeInHierarchy)
            {
                Call(b, "OnEnable");
            }
        }

        internal static void ActivationChanged(GameObject g, bool active)
        {
            if (active != g.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in g.components.ToArray())
            {
                Behaviour b = c as Behaviour;
                if (b == null || c.destroyed)
                {
                    continue;
                }
                if (active)
                {
                    if (!b.awoken)
                    {
                        Wake(b);
                    }
                    else if (b.enabled)
                    {
                        Call(b, "OnEnable");
                    }
                }
                else
                {
                    if (b.awoken && b.enabled)
                    {
                        Call(b, "OnDisable");
                    }
                    if (b is MonoBehaviour)
                    {
                        Coroutine.StopAll((MonoBehaviour)b);
                    }
                }
            }
            foreach (Transform child in g.transform.children.ToArray())
            {
                if (child.gameObject.activeFlag)
                {
                    ActivationChanged(child.gameObject, active);
                }
            }
        }

        /// <summary>Puts a built tree (a scene root or a clone) into the world and activates it.</summary>
        internal static void Adopt(GameObject g, Transform parent)
        {
            SetInWorld(g);
            g.transform.parentT = parent;
            if (parent != null)
            {
                parent.children.Add(g.transform);
            }
            else
            {
                roots.Add(g);
            }
            if (g.activeInHierarchy)
            {
                ActivationChanged(g, true);
            }
        }

        static void SetInWorld(GameObject g)
        {
            g.inWorld = true;
            foreach (Transform child in g.transform.children)
            {
                SetInWorld(child.gameObject);
            }
        }

        internal static void DestroyLater(Object obj)
        {
            pendingDestroy.Add(obj);
        }

        static void FlushDestroys()
        {
            while (pendingDestroy.Count > 0)
            {
                Object obj = pendingDestroy[0];
                pendingDestroy.RemoveAt(0);
                DestroyNow(obj);
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            GameObject g = obj as GameObject;
            Component c = obj as Component;
            if (g != null)
            {
                bool active = g.activeInHierarchy;
                Transform parent = g.transform.parentT;
                if (parent != null)
                {
                    parent.children.Remove(g.transform);
                }
                else
                {
                    roots.Remove(g);
                }
                DestroyTree(g, active);
            }
            else if (c != null)
            {
                if (c is Transform)
                {
                    // The request is ignored with no message. Unity also keeps the Transform, but
                    // it logs an error that says to destroy the GameObject instead.
                    return;
                }
                DestroyComponent(c, c.gameObject.activeInHierarchy);
                c.gameObject.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void DestroyTree(GameObject g, bool active)
        {
            foreach (Component c in g.components.ToArray())
            {
                DestroyComponent(c, active);
            }
            g.destroyed = true;
            foreach (Transform child in g.transform.children.ToArray())
            {
                DestroyTree(child.gameObject, active && child.gameObject.activeFlag);
            }
        }

        static void DestroyComponent(Component c, bool active)
        {
            Behaviour b = c as Behaviour;
            if (b != null && b.awoken)
            {
                if (active && b.enabled)
                {
                    Call(b, "OnDisable");
                }
                Call(b, "OnDestroy");
            }
            c.destroyed = true;
        }

        /// <summary>SceneManager.LoadScene: the switch happens at the end of the current frame.</summary>
        internal static void RequestScene(string name)
        {
            pendingScene = name;
        }

        /// <summary>Destroys the scene's objects (not DontDestroyOnLoad ones) and builds Scenes/&lt;name&gt;.txt.</summary>
        public static void LoadScene(string name)
        {
            pendingScene = null;
            FlushDestroys();
            foreach (GameObject g in roots.ToArray())
            {
                if (!g.keepOnLoad)
                {
                    roots.Remove(g);
                    DestroyTree(g, g.activeInHierarchy);
                }
            }
            string text = File.ReadAllText(Path.Combine(ProjectRoot, "Scenes", name + ".txt"));
            foreach (GameObject g in ViewLoader.Build(text))
            {
                Adopt(g, null);
            }
        }

        /// <summary>One frame: Start, Update, tweens, coroutines, destroys, end of frame, scene switch.</summary>
        public static void Frame(float deltaTime)
        {
            Time.frameCount++;
            // deltaTime is scaled but not capped, unlike Unity, which clamps it to
            // Time.maximumDeltaTime (a third of a second by default). For example, a host step of
            // 0.05 s at timeScale 0.5 moves Time.time on by 0.025, and a 2 s step at timeScale 1
            // moves it on by the full 2 s.
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            List<Behaviour> behaviours = new List<Behaviour>();
            foreach (GameObject g in Hierarchy(true))
            {
                foreach (Component c in g.components)
                {
                    if (c is MonoBehaviour)
                    {
                        behaviours.Add((Behaviour)c);
                    }
                }
            }
            foreach (Behaviour b in behaviours)
            {
                if (!b.started && b.isActiveAndEnabled && !b.destroyed)
                {
                    b.started = true;
                    IEnumerator routine = Call(b, "Start") as IEnumerator;
                    if (routine != null)
                    {
                        ((MonoBehaviour)b).StartCoroutine(routine);
                    }
                }
            }
            foreach (Behaviour b in behaviours)
            {
                if (b.started && b.isActiveAndEnabled && !b.destroyed)
                {
                    Call(b, "Update");
                }
            }
            // No FixedUpdate or LateUpdate is ever sent. Unity calls LateUpdate on every active
            // and enabled behaviour after Update and the coroutines that resume then.
            if (Updating != null)
            {
                Updating(Time.deltaTime);
            }
            Coroutine.RunAll(false);
            FlushDestroys();
            Coroutine.RunAll(true);
            FlushDestroys();
            Input.EndFrame();
            if (pendingScene != null)
            {
                LoadScene(pendingScene);
            }
        }

        /// <summary>Application.Quit: OnApplicationQuit to every behaviour, then the host stops.</summary>
        internal static void Quit()
        {
            foreach (GameObject g in Hierarchy(false))
            {
                foreach (Component c in g.components.ToArray())
                {
                    if (c is MonoBehaviour)
                    {
                        Call(c, "OnApplicationQuit");
                    }
                }
            }
            // Nothing is torn down here, so OnDisable and OnDestroy are not sent. Unity sends both
            // while it shuts down after OnApplicationQuit.
            QuitRequested = true;
        }

        /// <summary>A pointer event from the host: sets the mouse button state seen in the next frame.</summary>
        public static void Mouse(bool down, bool up)
        {
            Input.mouseDown |= down;
            Input.mouseUp |= up;
        }
    }
}
