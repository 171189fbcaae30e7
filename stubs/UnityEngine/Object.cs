// Stand-in for the Unity engine: Object, GameObject, Component, Behaviour and ScriptableObject.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        string objectName = "";
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        /// <summary>A destroyed object compares equal to null, as in Unity.</summary>
        public static bool operator ==(Object x, Object y)
        {
            bool xNull = x is null || x.destroyed, yNull = y is null || y.destroyed;
            return xNull || yNull ? xNull && yNull : ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) => !(x == y);
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;

        public override bool Equals(object other) => ReferenceEquals(this, other) || (other is null && destroyed);
        /// <summary>
        /// In this stub the hash is the default reference-based one, whereas Unity returns the
        /// object's instance ID.
        /// </summary>
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static Object Instantiate(Object original) => Engine.Instantiate(original, null, false, default, default);
        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Instantiate(original, null, false, default, default);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Instantiate(original, null, true, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Engine.Instantiate(original, null, true, position, rotation);
        public static Object Instantiate(Object original, Transform parent) => Engine.Instantiate(original, parent, false, default, default);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Engine.Instantiate(original, parent, false, default, default);

        /// <summary>Destroys the object at the end of the frame (a GameObject with its children).</summary>
        public static void Destroy(Object obj)
        {
            if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted.");
            else if (obj) Engine.pendingDestroy.Add(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (obj) Engine.DestroyNow(obj);
        }

        /// <summary>Keeps a root object (or a component's root object) across scene loads.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (!go) return;
            if (!(go.transform.parentTransform is null)) { Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects."); return; }
            if (go.rootKind != RootKind.Scene) return;
            Engine.RemoveRoot(go);
            Engine.AddRoot(go, RootKind.DontDestroy);
        }

        /// <summary>The first object of that type on an active object of the loaded scene or DontDestroyOnLoad.</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Engine.AllLiveObjects())
            {
                if (go is T self) return self;
                foreach (Component c in go.components)
                    if (c is T found) return found;
            }
            return null;
        }
    }

    internal enum RootKind { Scene, DontDestroy, Asset }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool selfActive = true;
        internal RootKind rootKind;

        public GameObject(string name)
        {
            this.name = name;
            Attach(new Transform());
            Engine.AddRoot(this, Engine.prefabDepth > 0 ? RootKind.Asset : RootKind.Scene);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type type in components) AddComponent(type);
        }

        internal GameObject(string name, bool selfActive) { this.name = name; this.selfActive = selfActive; }

        internal void Attach(Component c) { c.go = this; components.Add(c); Engine.Register(c); }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => selfActive;
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; !(t is null); t = t.parentTransform)
                    if (!t.go.selfActive) return false;
                return true;
            }
        }

        internal GameObject Root { get { Transform t = transform; while (!(t.parentTransform is null)) t = t.parentTransform; return t.go; } }

        /// <summary>Active in the hierarchy of the loaded scene or DontDestroyOnLoad (not a prefab asset).</summary>
        internal bool IsLive => !destroyed && activeInHierarchy && Root.rootKind != RootKind.Asset;

        public void SetActive(bool value) => Engine.SetActive(this, value);

        public T AddComponent<T>() where T : Component => (T)Engine.AddComponent(this, typeof(T));
        public Component AddComponent(Type componentType) => Engine.AddComponent(this, componentType);

        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T found) return found;
            return default;
        }

        /// <summary>Self first, then children depth first; only active objects unless includeInactive.</summary>
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            foreach (GameObject go in Engine.Subtree(this))
                if (includeInactive || go.activeInHierarchy)
                    foreach (Component c in go.components) if (c is T found) return found;
            return default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            foreach (GameObject go in Engine.Subtree(this))
                if (includeInactive || go.activeInHierarchy)
                    foreach (Component c in go.components) if (c is T found) list.Add(found);
            return list.ToArray();
        }

        /// <summary>Self first, then the parents; only active objects.</summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; !(t is null); t = t.parentTransform)
                if (t.go.activeInHierarchy)
                    foreach (Component c in t.go.components) if (c is T found) return found;
            return default;
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, live;

        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name { get { return go.name; } set { go.name = value; } }

        public Component GetComponent(Type type) => go.GetComponent(type);
        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();

        /// <summary>Whether the component counts as enabled (Behaviours can be switched off).</summary>
        internal virtual bool EnabledFlag => true;

        /// <summary>Called when the component's object leaves the active hierarchy, or the component is destroyed.</summary>
        internal virtual void OnEngineDeactivate() { }

        /// <summary>Clears run-time state on a fresh copy made by Instantiate.</summary>
        internal virtual void OnEngineCloned() { awoken = false; live = false; }
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;

        /// <summary>Switching it sends OnEnable / OnDisable on an active object; a disabled script gets no Update.</summary>
        public bool enabled { get { return enabledFlag; } set { Engine.SetEnabled(this, value); } }
        public bool isActiveAndEnabled => enabledFlag && go.IsLive;
        internal override bool EnabledFlag => enabledFlag;
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            T so = (T)Activator.CreateInstance(typeof(T), true);
            Engine.Send(so, "Awake");
            Engine.Send(so, "OnEnable");
            return so;
        }
    }
}
