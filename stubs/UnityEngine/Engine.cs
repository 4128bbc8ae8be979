// Stand-in for the Unity engine (UnityEngine): the object tree, components, the lifecycle as Unity
// runs it, Instantiate, Destroy, coroutines and scene loads. Unity is not on this machine and is not
// rebuilt; this is the plain part of it that the game's scripts need to run. The host drives it
// with Engine.Step / Engine.Run and registers the scenes and prefabs (engine data) it builds.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    public class Object
    {
        internal bool mDestroyed;
        private string mName;

        public virtual string name { get { return mName; } set { mName = value; } }

        public static Object Instantiate(Object original) { return Engine.Clone(original); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original); }
        public static void Destroy(Object obj) { Engine.QueueDestroy(obj); }
        public static void DestroyObject(Object obj) { Engine.QueueDestroy(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            while (go.transform.parent != null) go = go.transform.parent.gameObject;
            go.mKeep = true;
        }

        // As in Unity, a destroyed object compares equal to null and converts to false.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.mDestroyed, bNull = (object)b == null || b.mDestroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override string ToString() { return name; }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> mComponents = new List<Component>();
        internal bool mActive = true, mAsset, mKeep;
        public string tag = "Untagged";
        public Transform transform { get; internal set; }

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool withTransform)
        {
            this.name = name;
            mAsset = Engine.sBuildingAsset > 0;
            if (withTransform) Attach(new Transform());
            if (!mAsset) Engine.sObjects.Add(this);
        }

        internal void Attach(Component c)
        {
            c.mGameObject = this;
            if (c is Transform t) { transform = t; mComponents.Insert(0, t); }
            else mComponents.Add(c);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return mActive; } }
        public bool activeInHierarchy
        {
            get { return mActive && !mAsset && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            mActive = value;
            Engine.Refresh(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
            Component c = (Component)Activator.CreateInstance(type);
            if (c is Transform)
            {
                // A RectTransform takes the place of the plain Transform, keeping its place in the tree.
                Transform old = transform;
                mComponents.Remove(old);
                Attach(c);
                transform.localPosition = old.localPosition;
                transform.localScale = old.localScale;
                Transform parent = old.parent;
                foreach (Transform child in old.mChildren.ToArray()) child.SetParent(transform, false);
                if (parent != null) { old.SetParent(null); transform.SetParent(parent, false); }
            }
            else Attach(c);
            Engine.Refresh(this);
            return c;
        }

        internal Component GetComponent(Type type)
        {
            foreach (Component c in mComponents) if (type.IsInstanceOfType(c) && !c.mDestroyed) return c;
            return null;
        }

        public T GetComponent<T>()
        {
            return GetComponent(typeof(T)) is T t ? t : default(T);
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            GetComponentsInChildren(includeInactive, list);
            return list.Count > 0 ? list[0] : default(T);
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result)
        {
            if (!includeInactive && !activeInHierarchy && !mAsset) return;
            foreach (Component c in mComponents) if (c is T t && !c.mDestroyed) result.Add(t);
            foreach (Transform child in transform.mChildren) child.gameObject.GetComponentsInChildren(includeInactive, result);
        }

        /// <summary>
        /// Only whole names match here, so a name holding '/' is not followed as a path through the
        /// hierarchy the way Unity's Find follows it.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.sObjects) if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }

        /// <summary>
        /// A message that no component takes is passed over silently here, unlike Unity, whose
        /// SendMessage by default logs an error when there is no receiver.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component c in mComponents.ToArray())
                if (c is Behaviour b) b.Send(methodName, value == null ? null : new object[] { value });
        }
    }

    public class Component : Object
    {
        internal GameObject mGameObject;
        public GameObject gameObject { get { return mGameObject; } }
        public Transform transform { get { return mGameObject.transform; } }
        public override string name { get { return mGameObject.name; } set { mGameObject.name = value; } }
        public string tag { get { return mGameObject.tag; } set { mGameObject.tag = value; } }
        public T GetComponent<T>() { return mGameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return mGameObject.GetComponentInChildren<T>(); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result) { mGameObject.GetComponentsInChildren(includeInactive, result); }
    }

    public class Behaviour : Component
    {
        internal bool mAwoken, mOnEnabled, mStarted;
        internal readonly List<Coroutine> mCoroutines = new List<Coroutine>();
        private bool mEnabled = true;

        public bool enabled
        {
            get { return mEnabled; }
            set { mEnabled = value; Engine.Refresh(gameObject); }
        }

        internal void Refresh(bool active)
        {
            if (mDestroyed) return;
            if (active && !mAwoken) { mAwoken = true; Send("Awake"); }
            if (!active) mCoroutines.Clear();
            bool on = active && mEnabled;
            if (on && !mOnEnabled) { mOnEnabled = true; Send("OnEnable"); }
            else if (!on && mOnEnabled) { mOnEnabled = false; Send("OnDisable"); }
        }

        private static readonly Dictionary<string, MethodInfo> sMethods = new Dictionary<string, MethodInfo>();

        // Messages are found by name on the most derived class first, private ones included.
        internal void Send(string method, object[] args = null)
        {
            string key = GetType().FullName + ":" + method;
            if (!sMethods.TryGetValue(key, out MethodInfo info))
            {
                for (Type t = GetType(); t != null && info == null; t = t.BaseType)
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.Name == method) { info = m; break; }
                sMethods[key] = info;
            }
            if (info == null) return;
            object[] call = info.GetParameters().Length == 0 ? null : args;
            try { info.Invoke(this, call); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            catch (ArgumentException e) { Debug.LogException(e); }
            catch (TargetParameterCountException e) { Debug.LogException(e); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogException(new InvalidOperationException("Coroutine couldn't be started because the game object '" + name + "' is inactive!"));
                return null;
            }
            Coroutine co = new Coroutine(routine);
            mCoroutines.Add(co);
            if (!co.Advance()) mCoroutines.Remove(co);
            return co;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            mCoroutines.RemoveAll(co => co.mRoot == routine);
        }
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float mSeconds;
        public WaitForSeconds(float seconds) { mSeconds = seconds; }
    }

    public class Coroutine : YieldInstruction
    {
        internal readonly IEnumerator mRoot;
        private readonly Stack<IEnumerator> mStack = new Stack<IEnumerator>();
        private float mWaitUntil;

        internal Coroutine(IEnumerator routine) { mRoot = routine; mStack.Push(routine); }

        // Runs until the next yield that waits; false once the routine has finished.
        internal bool Advance()
        {
            if (Time.time < mWaitUntil) return true;
            while (mStack.Count > 0)
            {
                IEnumerator top = mStack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); return false; }
                if (!more) { mStack.Pop(); continue; }
                if (top.Current is IEnumerator nested) { mStack.Push(nested); continue; }
                // A yielded Coroutine is not an IEnumerator, so yield return StartCoroutine(...)
                // waits one frame here, where Unity waits until that coroutine has finished.
                if (top.Current is WaitForSeconds wait) mWaitUntil = Time.time + wait.mSeconds - 0.0001f;
                return true;
            }
            return false;
        }
    }

    /// <summary>The host's side of the engine: scenes, prefabs and the frame loop.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> sObjects = new List<GameObject>();
        internal static int sBuildingAsset, sDefer;
        private static readonly Dictionary<string, Action> sScenes = new Dictionary<string, Action>();
        private static readonly Dictionary<string, Func<GameObject>> sPrefabs = new Dictionary<string, Func<GameObject>>();
        private static readonly Dictionary<string, GameObject> sAssets = new Dictionary<string, GameObject>();
        private static readonly List<Object> sDestroyQueue = new List<Object>();
        internal static string sPendingScene;

        /// <summary>Script exceptions, logged and passed over as Unity does.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        public static string ActiveScene { get; private set; }

        public static void RegisterScene(string name, Action build) { sScenes[name] = build; }
        public static void RegisterPrefab(string path, Func<GameObject> build) { sPrefabs[path] = build; }

        /// <summary>Drops every object and registration: a fresh engine.</summary>
        public static void Reset()
        {
            foreach (GameObject go in sObjects) go.mDestroyed = true;
            sObjects.Clear();
            sScenes.Clear(); sPrefabs.Clear(); sAssets.Clear(); sDestroyQueue.Clear();
            Errors.Clear();
            sPendingScene = null; ActiveScene = null;
            Time.time = 0;
            Input.Reset();
            GUILayout.sClicks.Clear();
        }

        internal static GameObject LoadPrefab(string path)
        {
            if (!sAssets.TryGetValue(path, out GameObject asset) && sPrefabs.TryGetValue(path, out Func<GameObject> build))
            {
                sBuildingAsset++;
                try { asset = sAssets[path] = build(); }
                finally { sBuildingAsset--; }
            }
            return asset;
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds * 60); i > 0; i--) Step(1f / 60);
        }

        /// <summary>One frame: Start, Update, OnGUI, coroutines, then destroys and scene loads.</summary>
        public static void Step(float dt)
        {
            Time.deltaTime = dt;
            Time.time += dt;
            List<Behaviour> live = LiveBehaviours();
            foreach (Behaviour b in live)
            {
                if (!IsLive(b)) continue;
                if (!b.mStarted) { b.mStarted = true; b.Send("Start"); }
                if (IsLive(b)) b.Send("Update");
            }
            foreach (Behaviour b in live) if (IsLive(b)) b.Send("OnGUI");
            foreach (Behaviour b in LiveBehaviours())
                foreach (Coroutine co in b.mCoroutines.ToArray())
                    if (IsLive(b) && b.mCoroutines.Contains(co) && !co.Advance()) b.mCoroutines.Remove(co);
            Input.EndFrame();
            EndFrame();
        }

        private static bool IsLive(Behaviour b) { return !b.mDestroyed && b.mOnEnabled && b.gameObject.activeInHierarchy; }

        private static List<Behaviour> LiveBehaviours()
        {
            List<Behaviour> list = new List<Behaviour>();
            foreach (GameObject go in sObjects.ToArray())
                if (go.activeInHierarchy)
                    foreach (Component c in go.mComponents) if (c is Behaviour b && IsLive(b)) list.Add(b);
            return list;
        }

        private static void EndFrame()
        {
            while (sDestroyQueue.Count > 0)
            {
                Object obj = sDestroyQueue[0];
                sDestroyQueue.RemoveAt(0);
                DestroyNow(obj);
            }
            for (int guard = 0; sPendingScene != null && guard < 8; guard++)
            {
                string scene = sPendingScene;
                sPendingScene = null;
                if (!sScenes.TryGetValue(scene, out Action build))
                {
                    Debug.LogException(new ArgumentException("Scene '" + scene + "' couldn't be loaded"));
                    continue;
                }
                foreach (GameObject go in sObjects.ToArray())
                    if (go.transform.parent == null && !go.mKeep) DestroyNow(go);
                ActiveScene = scene;
                Build(build);
            }
        }

        /// <summary>Builds objects with the lifecycle held back, then wakes them as a scene load does.</summary>
        internal static void Build(Action build)
        {
            int first = sObjects.Count;
            sDefer++;
            try { build(); }
            finally { sDefer--; }
            foreach (GameObject go in sObjects.GetRange(first, sObjects.Count - first))
                if (go.transform.parent == null) Refresh(go);
        }

        internal static void Refresh(GameObject go)
        {
            if (sDefer > 0 || go.mAsset || go.mDestroyed) return;
            bool active = go.activeInHierarchy;
            foreach (Component c in go.mComponents.ToArray()) if (c is Behaviour b) b.Refresh(active);
            foreach (Transform child in go.transform.mChildren.ToArray()) Refresh(child.gameObject);
        }

        internal static void QueueDestroy(Object obj)
        {
            if ((object)obj != null && !sDestroyQueue.Contains(obj)) sDestroyQueue.Add(obj);
        }

        private static void DestroyNow(Object obj)
        {
            if (obj.mDestroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.mChildren.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.mComponents.ToArray()) DestroyNow(c);
                go.transform.mParent?.mChildren.Remove(go.transform);
                go.transform.mParent = null;
                go.mDestroyed = true;
                sObjects.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is Behaviour b)
                {
                    if (b.mOnEnabled) { b.mOnEnabled = false; b.Send("OnDisable"); }
                    if (b.mAwoken) b.Send("OnDestroy");
                    b.mCoroutines.Clear();
                }
                c.mDestroyed = true;
                if (!(c is Transform)) c.gameObject.mComponents.Remove(c);
            }
            else obj.mDestroyed = true;
        }

        // Instantiate: a deep copy of the tree. Public and [SerializeField] fields are copied, and
        // those pointing inside the copied tree are re-pointed into the copy.
        internal static Object Clone(Object original)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = null;
            Build(() =>
            {
                copy = CopyTree(source, map);
                foreach (KeyValuePair<Object, Object> pair in map)
                    if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
                copy.transform.mParent = null;
            });
            return map[original];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            // The copy keeps the source's name, unlike Unity's Instantiate, which appends
            // "(Clone)" to the name of the root copy.
            GameObject go = new GameObject(source.name, false) { tag = source.tag, mActive = source.mActive };
            map[source] = go;
            foreach (Component c in source.mComponents)
            {
                Component copy = (Component)Activator.CreateInstance(c.GetType());
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.mChildren) CopyTree(child.gameObject, map);
            return go;
        }

        private static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool engineType = t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || !(engineType || f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
                    object value = f.GetValue(from);
                    // Array fields are not generic types, so they are not copied and keep the
                    // values the new component starts with; fields of other class types are passed
                    // over too. Unity copies serialized arrays and [Serializable] class fields.
                    if (Copyable(f.FieldType)) f.SetValue(to, Remap(value, map));
                    else if (value is IList list && f.FieldType.IsGenericType && Copyable(f.FieldType.GetGenericArguments()[0]))
                    {
                        IList copy = (IList)Activator.CreateInstance(f.FieldType);
                        foreach (object item in list) copy.Add(Remap(item, map));
                        f.SetValue(to, copy);
                    }
                }
            }
        }

        private static bool Copyable(Type type)
        {
            return type.IsValueType || type == typeof(string) || typeof(Object).IsAssignableFrom(type);
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            return value is Object o && map.TryGetValue(o, out Object mapped) ? mapped : value;
        }
    }
}
