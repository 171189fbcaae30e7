// Stand-in for the Unity engine: the object lifecycle (scene roots, activation, messages, Instantiate, Destroy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>
    /// The engine's bookkeeping: root objects, scripts awaiting Start, per-frame components, and the
    /// messages (Awake, OnEnable, ...) sent to scripts by reflection.
    /// </summary>
    internal static class Engine
    {
        internal static readonly List<GameObject> sceneRoots = new List<GameObject>();
        internal static readonly List<GameObject> ddolRoots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        internal static readonly List<MonoBehaviour> updaters = new List<MonoBehaviour>();
        internal static readonly List<Component> tickers = new List<Component>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();

        /// <summary>While above 0 (a scene or prefab is being built) no messages are sent.</summary>
        internal static int buildDepth;
        /// <summary>While above 0 new objects are prefab assets, kept out of every scene.</summary>
        internal static int prefabDepth;

        // ---- roots ----

        internal static void AddRoot(GameObject go, RootKind kind)
        {
            go.rootKind = kind;
            if (kind == RootKind.Scene) sceneRoots.Add(go);
            else if (kind == RootKind.DontDestroy) ddolRoots.Add(go);
        }

        internal static void RemoveRoot(GameObject go)
        {
            sceneRoots.Remove(go);
            ddolRoots.Remove(go);
        }

        internal static List<GameObject> RootsOf(GameObject go) =>
            go.rootKind == RootKind.DontDestroy ? ddolRoots : go.rootKind == RootKind.Scene ? sceneRoots : new List<GameObject> { go };

        /// <summary>The object and its descendants, depth first.</summary>
        internal static List<GameObject> Subtree(GameObject root)
        {
            var list = new List<GameObject>();
            var stack = new Stack<Transform>();
            stack.Push(root.transform);
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                list.Add(t.go);
                for (int i = t.children.Count - 1; i >= 0; i--) stack.Push(t.children[i]);
            }
            return list;
        }

        internal static List<GameObject> LiveSubtree(GameObject root)
        {
            var list = new List<GameObject>();
            if (root.IsLive) foreach (GameObject go in Subtree(root)) if (go.activeInHierarchy) list.Add(go);
            return list;
        }

        /// <summary>Every active object: the loaded scene's, then DontDestroyOnLoad's.</summary>
        internal static IEnumerable<GameObject> AllLiveObjects()
        {
            var roots = new List<GameObject>(sceneRoots);
            roots.AddRange(ddolRoots);
            foreach (GameObject root in roots)
                foreach (GameObject go in LiveSubtree(root)) yield return go;
        }

        // ---- components ----

        internal static void Register(Component c)
        {
            if (c is Rigidbody2D || c is Animator || c is AudioSource || c is ParticleSystem) tickers.Add(c);
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
                throw new ArgumentException("AddComponent: " + type + " is not a component type");
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type needed in req.Types)
                    if (!(needed is null) && go.GetComponent(needed) is null) AddComponent(go, needed);
            if (type == typeof(RectTransform)) return MakeRectTransform(go);
            if (typeof(Transform).IsAssignableFrom(type)) return go.transform;

            var c = (Component)Activator.CreateInstance(type, true);
            go.Attach(c);
            if (buildDepth == 0 && go.IsLive) Activate(c);
            return c;
        }

        /// <summary>Turns the object's plain Transform into a RectTransform (UI components need one).</summary>
        static RectTransform MakeRectTransform(GameObject go)
        {
            if (go.transform is RectTransform existing) return existing;
            Transform old = go.transform;
            var rt = new RectTransform
            {
                go = go, parentTransform = old.parentTransform, children = old.children, localAngle = old.localAngle,
                localPosition = old.localPosition, localScale = old.localScale, awoken = old.awoken, live = old.live,
            };
            foreach (Transform child in rt.children) child.parentTransform = rt;
            if (!(old.parentTransform is null)) old.parentTransform.children[old.parentTransform.children.IndexOf(old)] = rt;
            go.components[0] = rt;
            old.destroyed = true;
            return rt;
        }

        // ---- messages ----

        static readonly Dictionary<(Type, string, int), MethodInfo> messageCache = new Dictionary<(Type, string, int), MethodInfo>();

        internal static MethodInfo FindMessage(Type type, string message, int parameters = 0)
        {
            if (messageCache.TryGetValue((type, message, parameters), out MethodInfo found)) return found;
            for (Type t = type; !(t is null) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == message && m.GetParameters().Length == parameters) { found = m; break; }
                if (!(found is null)) break;
            }
            messageCache[(type, message, parameters)] = found;
            return found;
        }

        /// <summary>Calls the named message on the object if its class has one; an exception is logged, as Unity does.</summary>
        internal static object Send(Object target, string message, params object[] args)
        {
            MethodInfo m = FindMessage(target.GetType(), message, args.Length);
            if (m is null) return null;
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            return null;
        }

        /// <summary>
        /// Only Update and LateUpdate count here; FixedUpdate is never sent in this stub, while
        /// Unity calls it on each physics step.
        /// </summary>
        static bool HasFrameMessages(Type type) => !(FindMessage(type, "Update") is null) || !(FindMessage(type, "LateUpdate") is null);

        /// <summary>Awake (first time) and OnEnable (when enabled) for a component on an active object.</summary>
        internal static void Activate(Component c)
        {
            if (!c.awoken)
            {
                c.awoken = true;
                if (c is MonoBehaviour mb)
                {
                    pendingStart.Add(mb);
                    if (HasFrameMessages(mb.GetType())) updaters.Add(mb);
                    Send(mb, "Awake");
                }
                if (c.destroyed || !c.go.IsLive) return;
            }
            if (!c.live && c.EnabledFlag)
            {
                c.live = true;
                if (c is MonoBehaviour) Send(c, "OnEnable");
            }
        }

        static void Deactivate(Component c)
        {
            if (c.live)
            {
                c.live = false;
                if (c is MonoBehaviour) Send(c, "OnDisable");
            }
            c.OnEngineDeactivate();
        }

        internal static void ActivateTree(GameObject root)
        {
            foreach (GameObject go in Subtree(root))
                foreach (Component c in go.components.ToArray())
                {
                    if (!go.IsLive) break;
                    if (!c.destroyed && ReferenceEquals(c.go, go)) Activate(c);
                }
        }

        static void DeactivateAll(List<GameObject> objects)
        {
            foreach (GameObject go in objects)
                foreach (Component c in go.components.ToArray()) Deactivate(c);
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.selfActive == value) return;
            if (buildDepth > 0) { go.selfActive = value; return; }
            List<GameObject> liveBefore = LiveSubtree(go);
            go.selfActive = value;
            HierarchyChanged(go, liveBefore);
        }

        /// <summary>After activation or re-parenting: OnEnable/Awake or OnDisable for what changed.</summary>
        internal static void HierarchyChanged(GameObject go, List<GameObject> liveBefore)
        {
            if (buildDepth > 0) return;
            if (liveBefore.Count == 0 && go.IsLive) ActivateTree(go);
            else if (liveBefore.Count > 0 && !go.IsLive) DeactivateAll(liveBefore);
        }

        internal static void SetEnabled(Behaviour b, bool value)
        {
            if (b.enabledFlag == value) return;
            b.enabledFlag = value;
            if (buildDepth > 0 || !b.awoken || !b.go.IsLive) return;
            if (value && !b.live) { b.live = true; if (b is MonoBehaviour) Send(b, "OnEnable"); }
            else if (!value && b.live) { b.live = false; if (b is MonoBehaviour) Send(b, "OnDisable"); }
        }

        // ---- destroy ----

        internal static void FlushDestroys()
        {
            while (pendingDestroy.Count > 0)
            {
                Object[] batch = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object obj in batch) DestroyNow(obj);
            }
            pendingStart.RemoveAll(c => c.destroyed || c.started);
            updaters.RemoveAll(c => c.destroyed);
            tickers.RemoveAll(c => c.destroyed);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go) DestroyGameObject(go, true);
            else if (obj is Component c)
            {
                Deactivate(c);
                if (c.awoken && c is MonoBehaviour) Send(c, "OnDestroy");
                c.go.components.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }

        /// <summary>Removes the object with its children; with messages, OnDisable then OnDestroy as in Unity.</summary>
        internal static void DestroyGameObject(GameObject go, bool messages)
        {
            List<GameObject> all = Subtree(go);
            if (messages)
            {
                DeactivateAll(LiveSubtree(go));
                foreach (GameObject g in all)
                    foreach (Component c in g.components.ToArray())
                        if (c.awoken && c is MonoBehaviour) Send(c, "OnDestroy");
            }
            if (go.transform.parentTransform is null) RemoveRoot(go);
            else go.transform.parentTransform.children.Remove(go.transform);
            foreach (GameObject g in all)
            {
                g.destroyed = true;
                foreach (Component c in g.components)
                {
                    c.OnEngineDeactivate();
                    c.destroyed = true;
                }
            }
        }

        // ---- instantiate ----

        internal static Object Instantiate(Object original, Transform parent, bool placed, Vector3 position, Quaternion rotation)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source is null)
            {
                // A non-GameObject original is copied field by field, so its lists, arrays and
                // nested objects stay shared with the original; Unity's Instantiate gives the copy
                // its own.
                var copy = (Object)CloneMethod.Invoke(original, null);
                copy.name = original.name + "(Clone)";
                return copy;
            }

            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            foreach (GameObject g in Subtree(source))
            {
                var clone = new GameObject(g.name, g.selfActive);
                map[g] = clone;
                foreach (Component c in g.components)
                {
                    // Each copied component keeps every field of the original, private
                    // unserialized ones included, and plain nested objects stay shared after
                    // Remap; Unity's Instantiate copies only serialized fields and gives the copy
                    // its own nested objects.
                    var cc = (Component)CloneMethod.Invoke(c, null);
                    map[c] = cc;
                    clone.components.Add(cc);
                }
            }
            foreach (Object o in map.Values)
                if (o is Component cc)
                {
                    Remap(cc, map);
                    cc.OnEngineCloned();
                    if (!(cc is MonoBehaviour)) cc.OnEngineDeactivate();
                    Register(cc);
                }

            var root = (GameObject)map[source];
            root.name = source.name + "(Clone)";
            Transform rt = root.transform;
            rt.parentTransform = null;
            if (parent is null)
            {
                AddRoot(root, prefabDepth > 0 ? RootKind.Asset : RootKind.Scene);
                rt.localPosition = placed ? position : source.transform.position;
                rt.rotation = placed ? rotation : source.transform.rotation;
            }
            else
            {
                // With a parent, the position and rotation passed in are ignored and the clone
                // keeps the original's local values, unlike Unity, which places it at that
                // position and rotation in world space.
                rt.parentTransform = parent;
                parent.children.Add(rt);
            }
            if (buildDepth == 0 && root.IsLive) ActivateTree(root);
            return map[original];
        }

        static readonly MethodInfo CloneMethod = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        /// <summary>Points every field of a copied component that refers inside the copied hierarchy to the copy.</summary>
        static void Remap(object target, Dictionary<Object, Object> map)
        {
            for (Type t = target.GetType(); !(t is null) && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(target);
                    object copy = RemapValue(value, map);
                    if (!ReferenceEquals(copy, value)) f.SetValue(target, copy);
                }
        }

        internal static object RemapValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o:
                    return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case Array array:
                    var arrayCopy = (Array)array.Clone();
                    if (!array.GetType().GetElementType().IsValueType)
                        for (int i = 0; i < arrayCopy.Length; i++) arrayCopy.SetValue(RemapValue(arrayCopy.GetValue(i), map), i);
                    return arrayCopy;
                case IList list when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var listCopy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) listCopy.Add(item is Object ? RemapValue(item, map) : item);
                    return listCopy;
                case UnityEventBase e:
                    return e.CloneFor(map);
                default:
                    return value;
            }
        }
    }
}
