// Stand-in for the Unity engine's player loop: scene load, Awake/OnEnable/Start/Update, Invoke, coroutines, messages, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo[]> methodCache = new Dictionary<string, MethodInfo[]>();
        static bool loading = true;
        static int frame, invokeSeq;

        class Invocation { public MonoBehaviour target; public string method; public float due; public int seq; }

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            for (int i = 0; i < objects.Count; i++) if (objects[i].inScene) yield return objects[i];
        }

        /// <summary>Ends the scene building: every active object of the scene wakes (Awake, OnEnable).</summary>
        public static void LoadScene()
        {
            loading = false;
            foreach (GameObject go in new List<GameObject>(SceneObjects()))
                if (go.transform.parent == null) Wake(go);
        }

        /// <summary>Takes an object out of the scene: a prefab, found and updated only as its copies.</summary>
        public static GameObject MakePrefab(GameObject go) { go.isPrefab = true; return go; }

        /// <summary>One frame of game time: Start, input, Update, agents, animations, Invokes, coroutines, physics, destroys.</summary>
        /// <param name="input">The frame's input events (button clicks and presses), handled at the start of the
        /// Update phase as the UI's own Update would; what they create starts next frame.</param>
        public static void Tick(float dt, Action input = null)
        {
            frame++;
            Time.Advance(dt);
            List<MonoBehaviour> live = LiveBehaviours();
            foreach (MonoBehaviour mb in live)
                if (!mb.started && Runs(mb))
                {
                    mb.started = true;
                    IEnumerator routine = Guard(mb, "Start") as IEnumerator;
                    if (routine != null) StartCoroutine(mb, routine, "Start");
                }
            if (input != null)
                try { input(); } catch (Exception e) { Debug.LogException(e); }
            foreach (MonoBehaviour mb in live) if (mb.started && Runs(mb)) Guard(mb, "Update");
            NavMeshAgent.StepAll(Time.deltaTime);
            Animation.StepAll();

            List<Invocation> due = invokes.FindAll(i => i.due <= Time.time);
            due.Sort((a, b) => a.due != b.due ? a.due.CompareTo(b.due) : a.seq.CompareTo(b.seq));
            foreach (Invocation i in due)
            {
                invokes.Remove(i);
                // When the named method is missing or no overload fits, TryCall returns false and
                // nothing is logged; Unity logs an error for an Invoke it cannot call.
                if (!i.target.destroyed) Guard(i.target, i.method);
            }
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done && c.owner.gameObject.activeInHierarchy && c.resumeAt <= Time.time && c.resumeFrame <= frame) Step(c);
            coroutines.RemoveAll(c => c.done || c.owner.destroyed);

            // Physics steps once per frame with the whole frame time, after Update, Invokes and
            // coroutines; Unity runs its fixed-step physics, which may step zero or several times
            // a frame, before Update.
            Physics.Step(Time.deltaTime);

            foreach (KeyValuePair<Object, float> d in pendingDestroys.ToArray())
                if (d.Value <= Time.time) { pendingDestroys.Remove(d); DestroyNow(d.Key); }
            Input.NextFrame();
        }

        static bool Runs(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy; }

        static List<MonoBehaviour> LiveBehaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in SceneObjects())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components) if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
            return list;
        }

        /// <summary>Calls an engine message; an exception is logged, as the engine does, and play goes on.</summary>
        static object Guard(MonoBehaviour mb, string method)
        {
            object result;
            try { TryCall(mb, method, null, false, out result); return result; }
            catch (Exception e) { Debug.LogException(e); return null; }
        }

        static void Wake(GameObject root)
        {
            if (loading || !root.inScene) return;
            foreach (Transform t in root.transform.Descendants())
            {
                if (!t.gameObject.activeInHierarchy) continue;
                foreach (Component c in t.gameObject.components.ToArray())
                {
                    if (c.destroyed) continue;
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null) { c.EngineAwake(); continue; }
                    if (!mb.awoken) { mb.awoken = true; Guard(mb, "Awake"); }
                    if (mb.enabled && !mb.destroyed) Guard(mb, "OnEnable");
                }
            }
        }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (was == now || loading || !go.inScene) return;
            if (now) { Wake(go); return; }
            foreach (Transform t in go.transform.Descendants())
                foreach (Component c in t.gameObject.components)
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null || !mb.awoken) continue;
                    coroutines.ForEach(co => { if (co.owner == mb) co.done = true; });
                    if (mb.enabled) Guard(mb, "OnDisable");
                }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb != null && mb.awoken && mb.gameObject.activeInHierarchy) Guard(mb, mb.enabled ? "OnEnable" : "OnDisable");
        }

        internal static void ComponentAdded(Component c)
        {
            if (!loading && c.gameObject.inScene && c.gameObject.activeInHierarchy)
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null) { c.EngineAwake(); return; }
                mb.awoken = true;
                Guard(mb, "Awake");
                if (mb.enabled) Guard(mb, "OnEnable");
            }
        }

        internal static Type FindType(string name)
        {
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                foreach (Type t in a.GetTypes())
                    if (t.Name == name && typeof(Component).IsAssignableFrom(t)) return t;
            throw new ArgumentException("No component type " + name);
        }

        // ---- messages ----

        static MethodInfo[] Methods(Type type, string name)
        {
            string key = type.FullName + "::" + name;
            MethodInfo[] found;
            if (methodCache.TryGetValue(key, out found)) return found;
            List<MethodInfo> list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1) list.Add(m);
            return methodCache[key] = list.ToArray();
        }

        /// <summary>Calls a method by name with zero or one argument; throws MissingMethodException when the behaviour has none.</summary>
        internal static object Call(Component target, string method, object value, bool hasValue)
        {
            object result;
            if (!TryCall(target, method, value, hasValue, out result)) throw new MissingMethodException(target.GetType().Name, method);
            return result;
        }

        static bool TryCall(Component target, string method, object value, bool hasValue, out object result)
        {
            result = null;
            MethodInfo[] ms = Methods(target.GetType(), method);
            MethodInfo pick = null;
            object[] args = null;
            foreach (MethodInfo m in ms)
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 1 && (hasValue || pick == null))
                {
                    object arg;
                    if (Fits(ps[0].ParameterType, value, out arg)) { pick = m; args = new object[] { arg }; if (hasValue) break; }
                }
                else if (ps.Length == 0 && (!hasValue || pick == null)) { pick = m; args = null; if (!hasValue) break; }
            }
            if (pick == null) return false;
            try { result = pick.Invoke(target, args); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            return true;
        }

        static bool Fits(Type type, object value, out object arg)
        {
            arg = value;
            if (value == null) { arg = type.IsValueType ? Activator.CreateInstance(type) : null; return true; }
            if (type.IsInstanceOfType(value)) return true;
            if (type.IsPrimitive && value is IConvertible) { arg = Convert.ChangeType(value, type); return true; }
            return false;
        }

        /// <summary>Sends to every behaviour of an active object that has the method; true when one had it.</summary>
        internal static bool Send(GameObject go, string method, object value, bool hasValue)
        {
            if (!go.activeInHierarchy) return false;
            bool any = false;
            foreach (Component c in go.components.ToArray())
            {
                object ignored;
                if (c is MonoBehaviour && !c.destroyed) any |= TryCall(c, method, value, hasValue, out ignored);
            }
            return any;
        }

        // ---- Invoke and coroutines ----

        internal static void AddInvoke(MonoBehaviour mb, string method, float delay)
        {
            invokes.Add(new Invocation { target = mb, method = method, due = Time.time + delay, seq = invokeSeq++ });
        }

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string name)
        {
            Coroutine c = new Coroutine { owner = mb, name = name };
            c.stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour mb, string name)
        {
            foreach (Coroutine c in coroutines) if (c.owner == mb && c.name == name) c.done = true;
        }

        static void Step(Coroutine c)
        {
            while (c.stack.Count > 0)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); c.done = true; return; }
                if (!more) { c.stack.Pop(); continue; }
                object y = top.Current;
                // Any yielded value other than an IEnumerator or a WaitForSeconds just waits one
                // frame; Unity gives its other yield instructions their own waits, so a yielded
                // Coroutine there waits until that coroutine ends.
                if (y is IEnumerator) { c.stack.Push((IEnumerator)y); continue; }
                WaitForSeconds w = y as WaitForSeconds;
                c.resumeAt = w != null ? Time.time + w.seconds : Time.time;
                c.resumeFrame = frame + 1;
                return;
            }
            c.done = true;
        }

        // ---- Instantiate and Destroy ----

        internal static void Destroy(Object obj, float delay)
        {
            if (obj == null) return;
            pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            GameObject go = obj as GameObject;
            // A Transform counts as its GameObject here, so the whole object is destroyed; Unity
            // refuses to destroy a Transform component and logs an error instead.
            if (obj is Transform) go = ((Transform)obj).gameObject;
            if (go == null)
            {
                // Removing a single component sends it no OnDisable or OnDestroy, where Unity
                // sends them to a behaviour it destroys.
                Component c = (Component)obj;
                c.gameObject.components.Remove(c);
                c.destroyed = true;
                return;
            }
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            foreach (Transform t in go.transform.Descendants())
            {
                // The destroyed behaviours get no OnDisable or OnDestroy message here, unlike
                // Unity, which sends them as the object goes.
                foreach (Component c in t.gameObject.components) c.destroyed = true;
                t.gameObject.destroyed = true;
                objects.Remove(t.gameObject);
            }
        }

        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject copy = CloneTree(source, null, map, pairs);
            copy.name = source.name + "(Clone)";
            if (position.HasValue) { copy.transform.position = position.Value; copy.transform.rotation = rotation.Value; }
            else { copy.transform.position = source.transform.position; copy.transform.rotation = source.transform.rotation; }
            foreach (KeyValuePair<Component, Component> p in pairs) CopyFields(p.Key, p.Value, map);
            Wake(copy);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject go = new GameObject(src.name);
            go.tag = src.tag;
            go.layer = src.layer;
            go.activeSelfField = src.activeSelfField;
            map[src] = go;
            map[src.transform] = go.transform;
            Transform t = go.transform;
            if (parent != null) { t.parentField = parent; parent.children.Add(t); }
            t.lp = src.transform.lp; t.lr = src.transform.lr; t.ls = src.transform.ls;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = go;
                go.components.Add(n);
                map[c] = n;
                pairs.Add(new KeyValuePair<Component, Component>(c, n));
            }
            foreach (Transform child in src.transform.children) CloneTree(child.gameObject, t, map, pairs);
            return go;
        }

        /// <summary>Copies what the engine would serialize: public and [SerializeField] fields of scripts, all state of
        /// engine components; references into the copied hierarchy point at the copies.</summary>
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            bool engineType = from.GetType().Assembly == typeof(Engine).Assembly;
            for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly) continue;
                    bool serialized = engineType || f.IsPublic || f.IsDefined(typeof(SerializeField), false) || t.Assembly == typeof(Engine).Assembly;
                    if (serialized) f.SetValue(to, Remap(f.GetValue(from), map));
                }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            // Values that are not engine objects, arrays or generic lists come back as the same
            // reference, so a Dictionary or a plain class object in a public field is shared with
            // the copy; Unity does not serialize a Dictionary, so the copy keeps its initial
            // value, and it deep-copies serializable classes.
            if (o != null) { Object m; return map.TryGetValue(o, out m) ? m : o; }
            Array a = value as Array;
            if (a != null)
            {
                Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
                return copy;
            }
            IList list = value as IList;
            if (list != null && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }
    }
}
