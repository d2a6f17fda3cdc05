// Stand-in for the Unity engine's player loop, scene loading and Instantiate. Engine is the host's
// handle (not Unity API): it registers scenes and resources, marks prefabs and runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static int building;
        internal static string pendingScene;
        internal static int frameCount;
        internal static double time, unscaledTime;

        internal class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public double at;
            public float repeat;
            public bool cancelled;
        }

        /// <summary>The live scene objects, in creation order.</summary>
        public static IEnumerable<GameObject> Objects { get { return objects.Where(o => !o.isAsset); } }

        public static void AddScene(string name, Action build) { scenes[name] = build; }

        public static void AddResource(string path, Object asset) { resources[path] = asset; }

        /// <summary>Marks a hierarchy as an asset: it gets no messages and no Find sees it.</summary>
        public static GameObject Prefab(GameObject root)
        {
            root.isAssetRoot = true;
            return root;
        }

        /// <summary>Runs a builder as a scene does: Awake and OnEnable wait until it returns.</summary>
        public static void Build(Action build)
        {
            building++;
            try { build(); }
            finally { building--; }
            for (int i = 0; i < objects.Count; i++) Wake(objects[i], false);
        }

        /// <summary>One frame: Start where due, Update, invokes, coroutines, LateUpdate, destroys.</summary>
        public static void Frame(float dt = 1f / 30f)
        {
            LoadPendingScene();
            frameCount++;
            Time.unscaledDeltaTime = dt;
            Time.deltaTime = dt * Time.timeScale;
            time += Time.deltaTime;
            unscaledTime += dt;
            List<MonoBehaviour> due;
            while ((due = Behaviours(b => !b.started)).Count > 0)
            {
                foreach (MonoBehaviour b in due)
                {
                    b.started = true;
                    Call(b, "Start", null, false);
                }
            }
            SendToStarted("Update");
            List<Invocation> dueInvokes;
            while ((dueInvokes = invokes.FindAll(i => i.at <= time + 1e-5)).Count > 0)
            {
                invokes.RemoveAll(i => i.at <= time + 1e-5);
                foreach (Invocation next in dueInvokes.OrderBy(i => i.at))
                {
                    if (next.cancelled || next.target.destroyed) continue;
                    if (next.repeat > 0)
                    {
                        next.at += next.repeat;
                        invokes.Add(next);
                    }
                    if (!Call(next.target, next.method, null, false))
                    {
                        Debug.LogError("Trying to Invoke method: " + next.target.GetType().Name + "." + next.method + " couldn't be called.");
                    }
                }
            }
            foreach (GameObject o in objects.ToArray())
            {
                foreach (Component c in o.components.ToArray())
                {
                    if (c is MonoBehaviour b)
                    {
                        foreach (Coroutine co in b.coroutines.ToArray())
                        {
                            if (co.Due()) co.Step();
                        }
                    }
                }
            }
            SendToStarted("LateUpdate");
            foreach (Object obj in destroyQueue.ToArray()) DestroyNow(obj);
            destroyQueue.Clear();
            LoadPendingScene();
        }

        public static void Run(float seconds, float dt = 1f / 30f)
        {
            for (float t = 0f; t < seconds - 1e-4f; t += dt) Frame(dt);
        }

        static void SendToStarted(string message)
        {
            foreach (MonoBehaviour b in Behaviours(b => b.started))
            {
                if (b.enabled && b.gameObject.activeInHierarchy) Call(b, message, null, false);
            }
        }

        static List<MonoBehaviour> Behaviours(Func<MonoBehaviour, bool> which)
        {
            List<MonoBehaviour> found = new List<MonoBehaviour>();
            foreach (GameObject o in objects.ToArray())
            {
                if (o.isAsset || !o.activeInHierarchy) continue;
                foreach (Component c in o.components)
                {
                    if (c is MonoBehaviour b && b.awoken && b.enabled && !b.destroyed && which(b)) found.Add(b);
                }
            }
            return found;
        }

        static void LoadPendingScene()
        {
            string scene = pendingScene;
            if (scene == null) return;
            pendingScene = null;
            foreach (GameObject o in objects.ToArray())
            {
                if (o.transform.parent == null && !o.isAsset) DestroyNow(o);
            }
            objects.Clear();
            invokes.Clear();
            Application.loadedLevelName = scene;
            Debug.Log("Scene loaded: " + scene);
            // An unknown name still leaves an empty scene, because the old objects were already
            // destroyed above; Unity logs the error and keeps the current scene loaded.
            if (scenes.ContainsKey(scene)) Build(scenes[scene]);
            else Debug.LogError("Scene '" + scene + "' couldn't be loaded.");
        }

        /// <summary>Calls a message on a script: public or private, with the argument where it takes one.</summary>
        internal static bool Call(MonoBehaviour b, string name, object arg, bool withArg)
        {
            string key = b.GetType().FullName + "." + name + withArg;
            if (!methods.TryGetValue(key, out MethodInfo m))
            {
                for (Type t = b.GetType(); m == null && t != null; t = t.BaseType)
                {
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(x => x.Name == name && x.GetParameters().Length <= 1)
                        .OrderBy(x => x.GetParameters().Length == (withArg ? 1 : 0) ? 0 : 1).FirstOrDefault();
                }
                methods[key] = m;
            }
            if (m == null) return false;
            try
            {
                object result = m.Invoke(b, m.GetParameters().Length == 1 ? new[] { arg } : null);
                if (result is IEnumerator routine) b.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }

        internal static void Cancel(MonoBehaviour target, string method)
        {
            foreach (Invocation i in invokes.Where(i => i.target == target && (method == null || i.method == method))) i.cancelled = true;
            invokes.RemoveAll(i => i.cancelled);
        }

        internal static void Schedule(MonoBehaviour target, string method, float delay, float repeat)
        {
            invokes.Add(new Invocation { target = target, method = method, at = time + delay, repeat = repeat });
        }

        /// <summary>Awake, then OnEnable, for the scripts not yet awake on an active scene object.</summary>
        internal static void Wake(GameObject go, bool withChildren)
        {
            if (building > 0 || go.destroyed || go.isAsset || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour b && !b.awoken && !b.destroyed)
                {
                    b.awoken = true;
                    Call(b, "Awake", null, false);
                    if (b.enabled) Call(b, "OnEnable", null, false);
                }
            }
            for (int i = 0; withChildren && i < go.transform.childCount; i++) Wake(go.transform.GetChild(i).gameObject, true);
        }

        /// <summary>OnEnable / OnDisable on the scripts whose object changed state; an object going inactive stops its coroutines.</summary>
        internal static void ActivationChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (wasActive == now || go.isAsset) return;
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour b) || b.destroyed) continue;
                if (!now && b.awoken)
                {
                    if (b.enabled) Call(b, "OnDisable", null, false);
                    b.StopAllCoroutines();
                }
                else if (now && b.awoken && b.enabled)
                {
                    Call(b, "OnEnable", null, false);
                }
            }
            Wake(go, false);
            for (int i = 0; i < go.transform.childCount; i++)
            {
                GameObject child = go.transform.GetChild(i).gameObject;
                if (child.activeSelf) ActivationChanged(child, wasActive);
            }
        }

        internal static void Destroy(Object obj)
        {
            if ((object)obj != null && !destroyQueue.Contains(obj)) destroyQueue.Add(obj);
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            // Destroying a Transform here destroys its whole GameObject, whereas Unity refuses and
            // logs an error.
            if (obj is Component c && !(obj is Transform))
            {
                // A script destroyed on its own gets neither OnDisable nor OnDestroy in this stub,
                // unlike Unity, which sends OnDisable to an enabled script and OnDestroy to an
                // awake one.
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
            if (go.activeInHierarchy && !go.isAsset) go.SetActive(false);
            go.transform.Detach();
            MarkDestroyed(go);
        }

        static void MarkDestroyed(GameObject go)
        {
            foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
            foreach (Component comp in go.components)
            {
                // As in Unity, OnDestroy runs only on scripts that were awake.
                if (comp is MonoBehaviour b && b.awoken) Call(b, "OnDestroy", null, false);
                comp.destroyed = true;
            }
            go.destroyed = true;
            objects.Remove(go);
        }

        /// <summary>
        /// Instantiate: copies the hierarchy with what Unity serializes (public and [SerializeField]
        /// fields; lists and arrays copied; references into the copy pointed at the copies), then
        /// Awake and OnEnable run on the copy.
        /// </summary>
        internal static Object Clone(Object original, Transform parent)
        {
            if ((object)original == null || original.destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            building++;
            GameObject copy;
            try
            {
                copy = CopyHierarchy(source, map);
                copy.name = source.name + "(Clone)";
                foreach (KeyValuePair<Object, Object> pair in map.ToArray())
                {
                    if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, map);
                }
                if (parent != null) copy.transform.SetParent(parent, false);
            }
            finally { building--; }
            Wake(copy, true);
            return map[original];
        }

        static GameObject CopyHierarchy(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.SetActive(source.activeSelf);
            map[source] = copy;
            Transform from = source.transform, to = copy.transform;
            map[from] = to;
            to.localPosition = from.localPosition;
            to.localEulerAngles = from.localEulerAngles;
            to.localScale = from.localScale;
            if (from is RectTransform rect) ((RectTransform)to).anchoredPosition = rect.anchoredPosition;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component made = (Component)Activator.CreateInstance(c.GetType(), true);
                made.gameObject = copy;
                copy.components.Add(made);
                map[c] = made;
            }
            foreach (Transform child in from.children.ToArray()) CopyHierarchy(child.gameObject, map).transform.SetParent(to, false);
            return copy;
        }

        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = (f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute), false)) || f.IsDefined(typeof(SerializeField), false);
                    Type ft = f.FieldType;
                    if (!serialized || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(ft) || ft.IsInterface
                        || (ft.IsGenericType && ft.GetGenericTypeDefinition() != typeof(List<>)))
                    {
                        continue;
                    }
                    f.SetValue(to, CopyValue(f.GetValue(from), ft, map));
                }
            }
        }

        static object CopyValue(object value, Type type, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value == null)
            {
                // Unity leaves no serialized string, array or list null.
                bool isList = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
                return type == typeof(string) ? "" : type.IsArray ? Array.CreateInstance(type.GetElementType(), 0) : isList ? Activator.CreateInstance(type) : null;
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), array.GetType().GetElementType(), map), i);
                return copy;
            }
            if (value is IList list)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(CopyValue(item, value.GetType().GetGenericArguments()[0], map));
                return copy;
            }
            if (!(value is string) && value.GetType().IsDefined(typeof(SerializableAttribute), false))
            {
                // A [Serializable] value is copied shallowly, so its arrays, lists and object
                // references stay shared with the original. Unity copies its fields in depth and
                // points references into the copied hierarchy at the copies.
                return typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);
            }
            return value;
        }
    }

    public sealed class Coroutine
    {
        readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        double resumeAt;
        int resumeFrame;
        Coroutine waitingFor;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal bool Due()
        {
            if (done) return false;
            if (waitingFor != null) return waitingFor.done;
            return Engine.time >= resumeAt - 1e-5 && Engine.frameCount >= resumeFrame;
        }

        /// <summary>Runs the routine to its next yield: WaitForSeconds (scaled time), null (next frame), a nested routine.</summary>
        internal void Step()
        {
            waitingFor = null;
            while (!done)
            {
                bool more;
                try { more = stack.Peek().MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    more = false;
                    stack.Clear();
                }
                if (done) return;
                if (!more)
                {
                    if (stack.Count > 0) stack.Pop();
                    if (stack.Count == 0)
                    {
                        done = true;
                        owner.coroutines.Remove(this);
                        return;
                    }
                    continue;
                }
                object current = stack.Peek().Current;
                if (current is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                waitingFor = current as Coroutine;
                resumeAt = current is WaitForSeconds wait ? Engine.time + wait.seconds : 0;
                resumeFrame = Engine.frameCount + 1;
                return;
            }
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
