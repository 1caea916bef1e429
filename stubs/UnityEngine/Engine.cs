// Stand-in for the Unity engine: the life cycle of scene objects (Awake, OnEnable, Start, Update,
// OnRenderObject, OnDisable, OnDestroy), Instantiate, Destroy and scene loading. Not Unity's source.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> sceneObjects = new List<GameObject>();
        internal static readonly Dictionary<int, Action> sceneBuilders = new Dictionary<int, Action>();
        internal static readonly List<Exception> exceptions = new List<Exception>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal static int activeScene = -1;
        internal static int pendingScene = -1;
        internal static bool quitRequested;
        /// <summary>
        /// While above zero (a scene is being built, or a clone is being filled in), Awake and
        /// OnEnable wait.
        /// </summary>
        static int quiet;

        internal static void Register(GameObject go) => sceneObjects.Add(go);

        internal static int RootIndex(GameObject go)
        {
            int i = 0;
            foreach (GameObject g in sceneObjects)
            {
                if (g == go) return i;
                if (g.transform.parent == null) i++;
            }
            return -1;
        }

        internal static List<GameObject> HierarchyOrder()
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in sceneObjects.ToArray())
                if (go.transform.parent == null && !go.destroyed) AddTree(go, list);
            return list;
        }

        static void AddTree(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go.transform.children.ToArray())
                if (!child.gameObject.destroyed) AddTree(child.gameObject, list);
        }

        internal static void Call(Behaviour b, string message, params object[] args)
        {
            Type type = b.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                Type[] argTypes = Array.ConvertAll(args, a => a.GetType());
                for (Type t = type; t != null && method == null && t != typeof(Behaviour); t = t.BaseType)
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, argTypes, null);
                messages[(type, message)] = method;
            }
            if (method == null) return;
            Guard(() => method.Invoke(b, args));
        }

        /// <summary>
        /// Runs a message or an input handler; what it throws is logged and play goes on.
        /// </summary>
        internal static void Guard(Action call)
        {
            try
            {
                call();
            }
            catch (Exception e)
            {
                Exception thrown = e is TargetInvocationException t ? t.InnerException : e;
                exceptions.Add(thrown);
                Console.Error.WriteLine(thrown);
            }
        }

        static void Wake(Behaviour b)
        {
            if (b.destroyed || !b.gameObject.activeInHierarchy) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (b.enabled && !b.onEnabled && !b.destroyed && b.gameObject.activeInHierarchy)
            {
                b.onEnabled = true;
                Call(b, "OnEnable");
            }
        }

        static void Disable(Behaviour b)
        {
            if (!b.onEnabled) return;
            b.onEnabled = false;
            Call(b, "OnDisable");
        }

        static bool Live(GameObject go) => quiet == 0 && !go.isTemplate && !go.destroyed;

        static void WakeTree(GameObject go)
        {
            if (!go.activeSelf) return;
            foreach (Component c in go.components.ToArray())
                if (c is Behaviour b) Wake(b);
            foreach (Transform child in go.transform.children.ToArray())
                WakeTree(child.gameObject);
        }

        static void DisableTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is Behaviour b) Disable(b);
            foreach (Transform child in go.transform.children.ToArray())
                DisableTree(child.gameObject);
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            if (!Live(go)) return;
            bool now = go.activeInHierarchy;
            if (now && !wasActive) WakeTree(go);
            else if (!now && wasActive) DisableTree(go);
        }

        internal static void ComponentAdded(Component c)
        {
            if (c is Behaviour b && Live(c.gameObject)) Wake(b);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!Live(b.gameObject) || !b.gameObject.activeInHierarchy) return;
            if (b.enabled) Wake(b);
            else Disable(b);
        }

        // ---- Destroy ----

        internal static void QueueDestroy(Object obj)
        {
            if (!ReferenceEquals(obj, null) && !destroyQueue.Contains(obj)) destroyQueue.Add(obj);
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray())
                    DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray())
                    DestroyComponent(c);
                go.destroyed = true;
                go.transform.parentTransform?.children.RemoveAll(t => ReferenceEquals(t, go.transform));
                sceneObjects.RemoveAll(g => ReferenceEquals(g, go));
            }
            else if (obj is Transform t)
            {
                DestroyNow(t.gameObject);
            }
            else if (obj is Component c)
            {
                DestroyComponent(c);
                c.gameObject.components.RemoveAll(x => ReferenceEquals(x, c));
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is Behaviour b)
            {
                Disable(b);
                if (b.awoken) Call(b, "OnDestroy");
            }
            c.destroyed = true;
        }

        // ---- Instantiate ----

        internal static Object Instantiate(Object original, Transform parent)
        {
            GameObject source = original is Component oc ? oc.gameObject : original as GameObject;
            // Only a GameObject or a Component is accepted here. Unity's Instantiate also clones
            // other engine objects, such as a Material or a ScriptableObject.
            if (source == null) throw new ArgumentException("Instantiate takes a GameObject or a Component");
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject clone;
            quiet++;
            try
            {
                clone = CloneObjects(source, map);
                clone.name = source.name + "(Clone)";
                foreach (KeyValuePair<Object, Object> pair in map)
                    if (pair.Key is Component from) Cloner.CopyFields(from, pair.Value, map);
                if (parent != null) clone.transform.SetParent(parent, false);
            }
            finally { quiet--; }
            if (Live(clone) && clone.activeInHierarchy) WakeTree(clone);
            return original is Component ? map[original] : clone;
        }

        static GameObject CloneObjects(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            go.SetActive(source.activeSelf);
            map[source] = go;
            foreach (Component c in source.components)
            {
                if (c.destroyed) continue;
                if (c is Transform) { map[c] = go.transform; continue; }
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CloneObjects(child.gameObject, map);
                childCopy.transform.SetParent(go.transform, false);
            }
            return go;
        }

        /// <summary>
        /// Takes a built object and its children out of the scene: it is kept only to be cloned and
        /// never runs.
        /// </summary>
        internal static void MakeTemplate(GameObject root)
        {
            root.transform.SetParent(null, false);
            List<GameObject> tree = new List<GameObject>();
            AddTree(root, tree);
            foreach (GameObject go in tree)
            {
                go.isTemplate = true;
                sceneObjects.Remove(go);
            }
        }

        // ---- Frames and scenes ----

        internal static void LoadSceneNow(int index)
        {
            if (!sceneBuilders.TryGetValue(index, out Action build))
                throw new ArgumentException("No scene is registered for build index " + index);
            foreach (GameObject go in HierarchyOrder()) DestroyNow(go);
            sceneObjects.Clear();
            destroyQueue.Clear();
            activeScene = index;
            quiet++;
            try { build(); }
            finally { quiet--; }
            foreach (GameObject go in HierarchyOrder())
                if (go.transform.parent == null && Live(go)) WakeTree(go);
        }

        internal static void RunFrame(Action dispatchInput)
        {
            // Children start before their parents.
            List<Behaviour> starting = new List<Behaviour>();
            foreach (GameObject go in HierarchyOrder())
            {
                List<Behaviour> own = new List<Behaviour>();
                foreach (Component c in go.components)
                    if (c is Behaviour b && !b.started && b.awoken) own.Add(b);
                starting.InsertRange(0, own);
            }
            foreach (Behaviour b in starting)
            {
                if (!b.started && Running(b))
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            // What the input turns on this frame waits for the next frame's Update.
            List<Behaviour> updating = AllBehaviours().FindAll(b => b.started && Running(b));
            dispatchInput?.Invoke();
            foreach (Behaviour b in updating)
                if (Running(b)) Call(b, "Update");
            List<Behaviour> afterUpdate = AllBehaviours();
            foreach (Behaviour b in afterUpdate)
                if (b is UI.VerticalLayoutGroup layout && Running(b)) layout.Arrange();
            foreach (Behaviour b in afterUpdate)
                if (b.started && Running(b)) Call(b, "OnRenderObject");
            while (destroyQueue.Count > 0)
            {
                Object obj = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(obj);
            }
            if (pendingScene >= 0)
            {
                int index = pendingScene;
                pendingScene = -1;
                LoadSceneNow(index);
            }
        }

        static bool Running(Behaviour b) => !b.destroyed && b.enabled && b.onEnabled && b.gameObject.activeInHierarchy;

        static List<Behaviour> AllBehaviours()
        {
            List<Behaviour> list = new List<Behaviour>();
            foreach (GameObject go in HierarchyOrder())
                foreach (Component c in go.components)
                    if (c is Behaviour b) list.Add(b);
            return list;
        }

        internal static void SendToAll(string message, params object[] args)
        {
            foreach (Behaviour b in AllBehaviours())
                if (Running(b)) Call(b, message, args);
        }
    }

    /// <summary>
    /// Copies what the engine would serialize from one component to its clone: fields in the engine
    /// stand-in itself, and in game code public or [SerializeField] fields of serializable types.
    /// References into the cloned hierarchy are pointed at the clone's parts.
    /// </summary>
    internal static class Cloner
    {
        static readonly Assembly engine = typeof(Cloner).Assembly;

        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Serialized(f)) continue;
                    object value = Clone(f.GetValue(from), map);
                    // A serialized list or array is never null; it comes back empty.
                    if (value == null && f.DeclaringType.Assembly != engine && (f.FieldType.IsArray || f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)))
                        value = f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : Activator.CreateInstance(f.FieldType);
                    f.SetValue(to, value);
                }
            }
        }

        static bool Serialized(FieldInfo f)
        {
            if (f.IsNotSerialized || f.IsInitOnly || f.IsLiteral) return false;
            if (f.DeclaringType.Assembly == engine) return true;
            if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) return false;
            return SerializableType(f.FieldType);
        }

        static bool SerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(t) || t.Assembly == engine) return true;
            if (t.IsArray) return SerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializableType(t.GetGenericArguments()[0]);
            return t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && !Framework(t);
        }

        internal static object Clone(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out Object copy) ? copy : o;
                case string _:
                    return value;
                case Delegate d:
                    return Remap(d, map);
                case Events.UnityEventBase e:
                    return e.CloneWith(del => Remap(del, map));
                case Array a:
                    Array arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(Clone(a.GetValue(i), map), i);
                    return arr;
                case IList list when value.GetType().IsGenericType:
                    IList newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) newList.Add(Clone(item, map));
                    return newList;
            }
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || t.Assembly == engine || Framework(t)) return value;
            if (!t.IsSerializable && t.IsValueType) return value;
            if (!t.IsSerializable && !SerializableBase(t)) return value;
            object result = t.IsValueType ? value : Activator.CreateInstance(t, true);
            CopyFields(value, result, map);
            return result;
        }

        static bool Framework(Type t) => (t.Namespace ?? "").StartsWith("System");

        static bool SerializableBase(Type t)
        {
            for (; t != null; t = t.BaseType) if (t.IsSerializable) return true;
            return false;
        }

        internal static Delegate Remap(Delegate d, Dictionary<Object, Object> map)
        {
            if (d == null) return null;
            Delegate result = null;
            foreach (Delegate single in d.GetInvocationList())
            {
                Delegate one = single;
                if (single.Target is Object target && map.TryGetValue(target, out Object copy))
                    one = Delegate.CreateDelegate(single.GetType(), copy, single.Method);
                result = Delegate.Combine(result, one);
            }
            return result;
        }
    }
}
