// Stand-in for the Unity engine: EngineHost, the frame loop, scene loading, taps and the object listing for the host.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    /// <summary>
    /// What the host program calls to play Unity's part: register scenes and prefabs, load the first
    /// scene, run frames, and deliver keys, touches and taps.
    /// </summary>
    public static class EngineHost
    {
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
        static string pendingScene;
        internal static readonly List<AsyncOperation> pendingAsync = new List<AsyncOperation>();
        internal static bool endOfFrameReached;

        /// <summary>Unscaled seconds per frame.</summary>
        public static float FrameStep = 0.02f;
        public static string ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
        /// <summary>Application.persistentDataPath; the PlayerPrefs file lives here.</summary>
        public static string PersistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "unity-standin");
        public static string ActiveScene { get; private set; }
        public static bool QuitRequested { get; private set; }
        /// <summary>Raised after a scene is built and awoken.</summary>
        public static event Action<string> SceneLoaded;

        /// <summary>build creates the scene's root objects; they get no messages until it returns.</summary>
        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        /// <summary>The prefab Resources.Load(path) gives; built once, kept out of every scene.</summary>
        public static void RegisterPrefab(string path, Func<GameObject> build) => prefabs[path] = build;

        internal static bool HasScene(string name)
        {
            if (name != null && scenes.ContainsKey(name)) return true;
            Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
            return false;
        }

        internal static void RequestScene(string name) => pendingScene = name;

        /// <summary>Loads the scene now: every object not kept with DontDestroyOnLoad is destroyed, the scene is built, then awoken.</summary>
        public static void LoadScene(string name)
        {
            if (!HasScene(name)) return;
            pendingScene = null;
            pendingAsync.Clear();
            foreach (GameObject root in Engine.sceneRoots.ToArray()) Engine.DestroyGameObject(root, true);
            ActiveScene = name;
            Engine.buildDepth++;
            try { scenes[name](); }
            catch (Exception e) { Debug.LogException(e); }
            finally { Engine.buildDepth--; }
            var roots = new List<GameObject>(Engine.ddolRoots);
            roots.AddRange(Engine.sceneRoots);
            foreach (GameObject root in roots) if (!root.destroyed) Engine.ActivateTree(root);
            Engine.FlushDestroys();
            SceneLoaded?.Invoke(name);
        }

        /// <summary>One frame: time, input, Start, Update, physics, coroutines, animators and sounds, LateUpdate,
        /// end-of-frame coroutines, pending Destroy, pending scene load.</summary>
        public static void Frame()
        {
            endOfFrameReached = false;
            Time.Advance(FrameStep);
            Input.BeginFrame();
            RunStarts();
            RunUpdates("Update");
            foreach (Component c in Engine.tickers.ToArray()) if (c is Rigidbody2D body && body.go.IsLive) body.Step();
            Coroutine.RunFramePhase();
            foreach (Component c in Engine.tickers.ToArray())
                if (!c.destroyed && c.go.IsLive)
                {
                    if (c is Animator animator) animator.Step();
                    else if (c is AudioSource source) source.Step();
                    else if (c is ParticleSystem particles) particles.Step();
                }
            RunUpdates("LateUpdate");
            endOfFrameReached = true;
            Coroutine.RunEndOfFramePhase();
            Engine.FlushDestroys();

            AsyncOperation activated = pendingAsync.Find(op => op.allowSceneActivation);
            if (pendingScene != null) LoadScene(pendingScene);
            else if (activated != null)
            {
                LoadScene(activated.sceneName);
                activated.done = true;
            }
        }

        /// <summary>Frames until that much unscaled time has passed (stops early on quit).</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameStep - 1e-3);
            for (int i = 0; i < frames && !QuitRequested; i++) Frame();
        }

        static void RunStarts()
        {
            for (bool any = true; any;)
            {
                any = false;
                foreach (MonoBehaviour mb in Engine.pendingStart.ToArray())
                {
                    if (mb.started || mb.destroyed || !mb.isActiveAndEnabled) continue;
                    mb.started = any = true;
                    if (Engine.Send(mb, "Start") is System.Collections.IEnumerator routine) mb.StartCoroutine(routine);
                }
                Engine.pendingStart.RemoveAll(mb => mb.started || mb.destroyed);
            }
        }

        static void RunUpdates(string message)
        {
            foreach (MonoBehaviour mb in Engine.updaters.ToArray())
                if (mb.started && !mb.destroyed && mb.isActiveAndEnabled) Engine.Send(mb, message);
        }

        // ---- application and input ----

        /// <summary>GetKeyDown(key) is true during the next frame.</summary>
        public static void KeyDown(KeyCode key) => Input.pendingKeys.Add(key);

        /// <summary>Input.touches from the next frame on, until set again.</summary>
        public static void SetTouches(params Touch[] touches) => Input.pendingTouches = touches ?? new Touch[0];

        public static void ApplicationPause(bool paused) => SendToActiveScripts("OnApplicationPause", paused);

        public static void ApplicationQuit()
        {
            if (QuitRequested) return;
            QuitRequested = true;
            SendToActiveScripts("OnApplicationQuit");
            PlayerPrefs.Save();
        }

        static void SendToActiveScripts(string message, params object[] args)
        {
            foreach (GameObject go in new List<GameObject>(Engine.AllLiveObjects()))
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour && c.awoken && !c.destroyed) Engine.Send(c, message, args);
        }

        /// <summary>Destroys every object (DontDestroyOnLoad too) without messages, clears loaded assets, time,
        /// input and the quit flag; registered scenes and prefabs stay.</summary>
        public static void Reset()
        {
            var roots = new List<GameObject>(Engine.sceneRoots);
            roots.AddRange(Engine.ddolRoots);
            foreach (GameObject root in roots) Engine.DestroyGameObject(root, false);
            Engine.pendingStart.Clear();
            Engine.updaters.Clear();
            Engine.tickers.Clear();
            Engine.pendingDestroy.Clear();
            Coroutine.all.Clear();
            Resources.cache.Clear();
            PlayerPrefs.Unload();
            Time.Reset();
            Input.Reset();
            pendingScene = null;
            pendingAsync.Clear();
            ActiveScene = null;
            QuitRequested = false;
        }

        // ---- finding, tapping and listing objects ----

        /// <summary>"root/child/name#2": names from a scene root (DontDestroyOnLoad roots too); name#N is the
        /// N-th (from 0) of that name; null if there is none.</summary>
        public static GameObject Find(string path)
        {
            IEnumerable<GameObject> candidates = AllRoots();
            GameObject found = null;
            foreach (string part in path.Trim('/').Split('/'))
            {
                string name = part;
                int index = 0, hash = part.LastIndexOf('#');
                if (hash >= 0 && int.TryParse(part.Substring(hash + 1), out index)) name = part.Substring(0, hash);
                found = null;
                foreach (GameObject go in candidates)
                    if (go.name == name && index-- == 0) { found = go; break; }
                if (found is null) return null;
                var children = new List<GameObject>();
                foreach (Transform child in found.transform.children) children.Add(child.go);
                candidates = children;
            }
            return found;
        }

        static List<GameObject> AllRoots()
        {
            var roots = new List<GameObject>(Engine.sceneRoots);
            roots.AddRange(Engine.ddolRoots);
            return roots;
        }

        /// <summary>Pointer down, up and click on the object; null when delivered, else why it is refused.</summary>
        public static string Click(GameObject go)
        {
            string refused = Refusal(go, out PointerEventData data, true);
            if (refused != null) return refused;
            bool delivered = Deliver<IPointerDownHandler>(go, h => h.OnPointerDown(data))
                | Deliver<IPointerUpHandler>(go, h => h.OnPointerUp(data))
                | Deliver<IPointerClickHandler>(go, h => h.OnPointerClick(data));
            return delivered ? null : "no handler";
        }

        public static string PointerDown(GameObject go)
        {
            string refused = Refusal(go, out PointerEventData data);
            return refused ?? (Deliver<IPointerDownHandler>(go, h => h.OnPointerDown(data)) ? null : "no handler");
        }

        public static string PointerUp(GameObject go)
        {
            string refused = Refusal(go, out PointerEventData data);
            return refused ?? (Deliver<IPointerUpHandler>(go, h => h.OnPointerUp(data)) ? null : "no handler");
        }

        /// <summary>A non-interactable Selectable refuses only clicks: pointer down and up still reach the handlers, as in Unity.</summary>
        static string Refusal(GameObject go, out PointerEventData data, bool click = false)
        {
            data = null;
            if (!go) return "destroyed";
            if (!go.IsLive) return "inactive";
            for (Transform t = go.transform; !(t is null); t = t.parentTransform)
                foreach (Component c in t.go.components)
                    if (c is CanvasGroup group && group.enabled)
                    {
                        if (!group.interactable) return "not interactable (CanvasGroup)";
                        if (!group.blocksRaycasts) return "raycasts blocked (CanvasGroup)";
                    }
            foreach (Component c in go.components)
                if (click && c is Selectable s && s.enabled && !s.IsInteractable()) return "not interactable";

            Vector2 screen = RectTransformUtility.ScreenPointOfCentre(go.transform);
            for (Transform t = go.transform; !(t is null); t = t.parentTransform)
                foreach (Component c in t.go.components.ToArray())
                    if (c is ICanvasRaycastFilter filter && (!(c is Behaviour b) || b.enabled))
                    {
                        bool valid;
                        try { valid = filter.IsRaycastLocationValid(screen, null); }
                        catch (Exception e) { Debug.LogException(e); valid = false; }
                        if (!valid) return "refused by raycast filter " + c.GetType().Name;
                    }
            data = new PointerEventData(null) { position = screen };
            return null;
        }

        /// <summary>The event goes to every enabled handler on the object or, failing that, on the nearest parent with one.</summary>
        static bool Deliver<T>(GameObject go, Action<T> call) where T : class
        {
            for (Transform t = go.transform; !(t is null); t = t.parentTransform)
            {
                var handlers = t.go.components.FindAll(c => c is T && !c.destroyed && (!(c is Behaviour b) || b.isActiveAndEnabled));
                if (handlers.Count == 0) continue;
                foreach (Component h in handlers)
                {
                    try { call(h as T); }
                    catch (Exception e) { Debug.LogException(e); }
                }
                return true;
            }
            return false;
        }

        /// <summary>The active objects below path (all roots when null), one a line, indented two spaces per
        /// depth, with texts, sprite names, hidden texts and images, interactable state and slider values; null if no such object.</summary>
        public static string Describe(string path = null)
        {
            var sb = new StringBuilder();
            if (path is null) foreach (GameObject root in AllRoots()) DescribeTree(root, 0, sb);
            else
            {
                GameObject go = Find(path);
                if (go is null) return null;
                DescribeTree(go, 0, sb);
            }
            return sb.ToString().TrimEnd('\n');
        }

        static void DescribeTree(GameObject go, int depth, StringBuilder sb)
        {
            if (!go.IsLive) return;
            sb.Append(' ', depth * 2).Append(go.name);
            foreach (Component c in go.components)
                if (c is Text text)
                {
                    sb.Append(" text=\"").Append((text.text ?? "").Replace("\n", "\\n")).Append('"');
                    if (!text.enabled) sb.Append(" hidden");
                }
            foreach (Component c in go.components)
                if (c is Image image)
                {
                    sb.Append(" sprite=").Append(image.sprite ? image.sprite.name : "none");
                    if (!image.enabled) sb.Append(" hidden");
                }
            foreach (Component c in go.components)
                if (c is Selectable s) sb.Append(s.enabled && s.IsInteractable() ? " [interactable]" : " [not interactable]");
            foreach (Component c in go.components)
                if (c is Slider slider) sb.Append(" value=").Append(slider.value.ToString("0.00", CultureInfo.InvariantCulture));
            sb.Append('\n');
            foreach (Transform child in go.transform.children.ToArray()) DescribeTree(child.go, depth + 1, sb);
        }
    }
}
