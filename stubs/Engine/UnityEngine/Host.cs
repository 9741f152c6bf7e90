// Stand-in for the Unity engine's player loop: scenes, the frame order, input taps and the object registry.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static partial class Host
    {
        public const float FrameStep = 1f / 60f;

        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<GameObject> roots = new List<GameObject>();
        static string resourcesRoot;
        static string pendingScene;
        static bool inFrame;
        static bool loading;
        static bool tapPending;
        internal static string currentScene = "";
        internal static int defer;
        internal static bool AssetMode;

        public static Action<string> Output = Console.WriteLine;

        public static string ResourcesRoot
        {
            get
            {
                if (resourcesRoot == null)
                {
                    resourcesRoot = Environment.GetEnvironmentVariable("KNIFE_RESOURCES");
                    for (var dir = new DirectoryInfo(AppContext.BaseDirectory); resourcesRoot == null && dir != null; dir = dir.Parent)
                    {
                        string p = Path.Combine(dir.FullName, "Resources");
                        if (Directory.Exists(p))
                        {
                            resourcesRoot = p;
                        }
                    }
                }
                return resourcesRoot;
            }
            set
            {
                resourcesRoot = value;
                Resources.ClearCache();
            }
        }

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        public static void LoadScene(string name)
        {
            if (inFrame || loading)
            {
                pendingScene = name;
                return;
            }
            if (!scenes.TryGetValue(name, out Action build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            loading = true;
            try
            {
                foreach (GameObject go in roots.ToArray())
                {
                    if (!go.dontDestroy)
                    {
                        DestroyNow(go);
                    }
                }
                currentScene = name;
                defer++;
                try
                {
                    build();
                }
                finally
                {
                    defer--;
                }
                foreach (GameObject go in roots.ToArray())
                {
                    Refresh(go);
                }
            }
            finally
            {
                loading = false;
            }
            LoadPendingScene();
        }

        static void LoadPendingScene()
        {
            if (pendingScene != null)
            {
                string next = pendingScene;
                pendingScene = null;
                LoadScene(next);
            }
        }

        public static void Step()
        {
            inFrame = true;
            try
            {
                // Every frame advances by the fixed 1/60 s step, and physics is simulated exactly
                // once per frame with that delta; Unity instead steps physics at its own fixed
                // timestep, which can run zero or several times in one frame.
                Time.Advance(FrameStep);
                Input.BeginFrame(tapPending);
                tapPending = false;
                foreach (Component c in AllLiveComponents())
                {
                    if (!c.started && c.awoken && IsRunning(c))
                    {
                        c.started = true;
                        SendTo(c, "Start");
                    }
                }
                // As in Unity, the physics step and its trigger messages come before Update.
                Physics2D.Simulate(Time.deltaTime);
                SendToStarted("Update");
                RunCoroutines();
                RunInvokes();
                SendToStarted("LateUpdate");
                DG.Tweening.DOTween.Tick(Time.deltaTime, Time.unscaledDeltaTime);
                RunDestroyQueue();
            }
            finally
            {
                inFrame = false;
            }
            LoadPendingScene();
            Input.EndFrame();
        }

        static void SendToStarted(string message)
        {
            foreach (Component c in AllLiveComponents())
            {
                if (c.started && IsRunning(c))
                {
                    SendTo(c, message);
                }
            }
        }

        public static void Wait(float seconds)
        {
            int n = (int)Math.Round(seconds / FrameStep);
            for (int i = 0; i < n; i++)
            {
                Step();
            }
        }

        public static void Tap()
        {
            tapPending = true;
        }

        // Where several children share a name (the menu's weapon pages are all "Panel(Clone)"), each is tried.
        public static GameObject FindPath(string path)
        {
            string[] names = path.Split('/');
            foreach (GameObject root in Roots())
            {
                Transform t = root.name == names[0] ? FindPath(root.transform, names, 1) : null;
                if (t != null)
                {
                    return t.gameObject;
                }
            }
            return null;
        }

        static Transform FindPath(Transform t, string[] names, int index)
        {
            if (index == names.Length)
            {
                return t;
            }
            foreach (Transform child in t)
            {
                Transform found = child.name == names[index] ? FindPath(child, names, index + 1) : null;
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public static IEnumerable<GameObject> Roots()
        {
            return roots.FindAll(go => !go.destroyed);
        }

        public static void Reset()
        {
            foreach (GameObject go in roots.ToArray())
            {
                MarkDestroyed(go);
            }
            roots.Clear();
            destroyQueue.Clear();
            coroutines.Clear();
            invokes.Clear();
            Physics2D.pairs.Clear();
            Resources.ClearCache();
            PlayerPrefs.Unload();
            pendingScene = null;
            currentScene = "";
            inFrame = false;
            loading = false;
            tapPending = false;
            defer = 0;
            AssetMode = false;
            Time.ResetAll();
            Input.BeginFrame(false);
            Input.EndFrame();
            DG.Tweening.DOTween.KillAll();
        }

        internal static void AddRoot(GameObject go)
        {
            if (!go.isAsset && !roots.Contains(go))
            {
                roots.Add(go);
            }
        }

        internal static void RemoveRoot(GameObject go)
        {
            roots.Remove(go);
        }

        internal static void MoveRoot(GameObject go, int index)
        {
            if (roots.Remove(go))
            {
                roots.Insert(Mathf.Clamp(index, 0, roots.Count), go);
            }
        }

        static bool IsRunning(Component c)
        {
            return !c.destroyed && c.gameObject != null && !c.gameObject.destroyed && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled);
        }

        internal static List<GameObject> AllLive()
        {
            var list = new List<GameObject>();
            foreach (GameObject root in roots.ToArray())
            {
                Collect(root, list);
            }
            return list;
        }

        static void Collect(GameObject go, List<GameObject> list)
        {
            if (go.destroyed)
            {
                return;
            }
            list.Add(go);
            foreach (Transform child in go.transform.children)
            {
                Collect(child.gameObject, list);
            }
        }

        static List<Component> AllLiveComponents()
        {
            var list = new List<Component>();
            foreach (GameObject go in AllLive())
            {
                list.AddRange(go.components);
            }
            return list;
        }
    }
}
