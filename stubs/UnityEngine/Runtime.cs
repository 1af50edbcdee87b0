// Stand-in for the Unity engine (UnityEngine): the world the engine keeps — objects, lifecycle messages
// found by name, serializer defaults, cloning, coroutines, Invoke, destruction, scenes — and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Runtime
    {
        internal const string DontDestroyScene = "DontDestroyOnLoad";
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        class Invocation { public MonoBehaviour target; public string method; public float time, repeat; }
        class SceneLoad { public string name; public LoadSceneMode mode; public AsyncOperation op; }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> components = new List<Component>();
        static readonly List<Component> pendingAwake = new List<Component>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invocations = new List<Invocation>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<KeyValuePair<float, Object>> timedDestroys = new List<KeyValuePair<float, Object>>();
        static readonly HashSet<Object> dying = new HashSet<Object>();
        static readonly List<SceneLoad> sceneLoads = new List<SceneLoad>();
        static HashSet<KeyValuePair<Component, Component>> touching = new HashSet<KeyValuePair<Component, Component>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static readonly List<string> loadedScenes = new List<string> { "" };
        internal static string ActiveScene = "";
        static string buildingScene;
        /// <summary>While a scene is being built (and after a reset, until the first frame), Awake waits until it is whole.</summary>
        internal static bool loading = true;
        internal static bool quit;

        internal static void Clear()
        {
            foreach (var g in objects) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
            objects.Clear(); components.Clear(); pendingAwake.Clear(); coroutines.Clear(); invocations.Clear();
            destroyQueue.Clear(); timedDestroys.Clear(); dying.Clear(); sceneLoads.Clear(); builders.Clear(); touching.Clear();
            loadedScenes.Clear(); loadedScenes.Add("");
            ActiveScene = "";
            loading = true;
            quit = false;
        }

        // ---- objects ----
        internal static void Register(GameObject g) { g.scene = buildingScene ?? ActiveScene; objects.Add(g); }
        internal static void Attach(GameObject g, Component c) { c.owner = g; g.components.Add(c); components.Add(c); }
        internal static List<GameObject> Live() { return objects.Where(g => !g.destroyed).ToList(); }
        internal static List<GameObject> Roots() { return objects.Where(g => !g.destroyed && g.transform.parent == null).ToList(); }
        internal static List<GameObject> Subtree(GameObject g)
        {
            var list = new List<GameObject> { g };
            for (int i = 0; i < list.Count; i++) foreach (var c in list[i].transform.children) list.Add(c.gameObject);
            return list;
        }
        internal static List<Object> Find(Type type)
        {
            if (type == typeof(GameObject)) return Live().Where(g => g.activeInHierarchy).Cast<Object>().ToList();
            return components.Where(c => !c.destroyed && type.IsInstanceOfType(c) && c.owner.activeInHierarchy).Cast<Object>().ToList();
        }

        internal static Component AddComponent(GameObject g, Type type)
        {
            if (type == typeof(Transform)) return g.transform;
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
                    if (t != null && g.GetComponent(t) == null) AddComponent(g, t);
            var c = (Component)Activator.CreateInstance(type, true);
            ApplyDefaults(c, 0);
            Attach(g, c);
            Wake(c);
            return c;
        }

        internal static ScriptableObject CreateScriptableObject(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            ApplyDefaults(so, 0);
            Send(so, "Awake");
            Send(so, "OnEnable");
            return so;
        }

        static void Wake(Component c)
        {
            if (c.owner.asset) return;
            if (loading) { pendingAwake.Add(c); return; }
            if (c.destroyed || c.awoken || !c.owner.activeInHierarchy) return;
            c.awoken = true;
            Send(c, "Awake");
            if (c is Behaviour && ((Behaviour)c).isEnabled && !c.destroyed && c.owner.activeInHierarchy) Send(c, "OnEnable");
        }

        internal static void FinishLoading()
        {
            loading = false;
            var pending = pendingAwake.ToArray();
            pendingAwake.Clear();
            foreach (var c in pending) Wake(c);
        }

        internal static void SetActive(GameObject g, bool value)
        {
            if (g.active == value) return;
            var before = ActiveIn(g);
            g.active = value;
            ActiveChanged(g, before);
        }

        internal static List<GameObject> ActiveIn(GameObject g) { return Subtree(g).Where(o => o.activeInHierarchy).ToList(); }

        internal static void ActiveChanged(GameObject g, List<GameObject> before)
        {
            if (loading || g.asset) return;
            var after = ActiveIn(g);
            foreach (var o in before.Except(after))
                foreach (var c in o.components.ToArray())
                {
                    if (c is Behaviour && c.awoken && ((Behaviour)c).isEnabled) Send(c, "OnDisable");
                    if (c is MonoBehaviour) StopCoroutines((MonoBehaviour)c, r => true);
                }
            foreach (var o in after.Except(before))
                foreach (var c in o.components.ToArray())
                {
                    if (!c.awoken) Wake(c);
                    else if (c is Behaviour && ((Behaviour)c).isEnabled && o.activeInHierarchy) Send(c, "OnEnable");
                }
        }

        internal static void SetEnabled(Behaviour b, bool value)
        {
            if (b.isEnabled == value) return;
            b.isEnabled = value;
            if (!loading && b.awoken && !b.destroyed && b.owner.activeInHierarchy) Send(b, value ? "OnEnable" : "OnDisable");
        }

        /// <summary>A GameObject registered as an asset (a prefab) leaves the world: it never wakes and is never found.</summary>
        internal static void MakeAsset(GameObject g)
        {
            foreach (var o in Subtree(g))
            {
                o.asset = true;
                objects.Remove(o);
                foreach (var c in o.components) { components.Remove(c); pendingAwake.Remove(c); }
            }
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            GameObject g = target is Component ? ((Component)target).gameObject : target as GameObject;
            if (g != null) g.transform.root.gameObject.scene = DontDestroyScene;
        }

        // ---- serializer ----
        static bool IsSerialized(FieldInfo f)
        {
            return !f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(f.FieldType)
                && (f.IsPublic || f.IsDefined(typeof(SerializeField), false));
        }

        static bool IsSerializableClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && !t.IsGenericType && !typeof(Object).IsAssignableFrom(t)
                && !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false)
                && t.Assembly != typeof(object).Assembly && t.GetConstructor(Fields & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null;
        }

        /// <summary>The engine's own base classes: no messages or serialized fields are looked up on them.</summary>
        static bool IsEngineBase(Type t)
        {
            return t == null || t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
                || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject);
        }

        static IEnumerable<FieldInfo> GameFields(Type type)
        {
            for (Type t = type; !IsEngineBase(t); t = t.BaseType)
                foreach (var f in t.GetFields(Fields)) if (IsSerialized(f)) yield return f;
        }

        /// <summary>What a scene load leaves in fields the inspector never set: "" for strings, empty arrays and lists,
        /// serializable classes made.</summary>
        internal static void ApplyDefaults(object o, int depth)
        {
            if (depth > 8) return;
            foreach (var f in GameFields(o.GetType()))
            {
                Type ft = f.FieldType;
                object v = f.GetValue(o);
                if (v == null)
                {
                    if (ft == typeof(string)) v = "";
                    else if (ft.IsArray && ft.GetArrayRank() == 1) v = Array.CreateInstance(ft.GetElementType(), 0);
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(ft);
                    else if (IsSerializableClass(ft)) v = Activator.CreateInstance(ft, true);
                    f.SetValue(o, v);
                }
                if (v != null && IsSerializableClass(ft) && ft.Assembly != typeof(Runtime).Assembly) ApplyDefaults(v, depth + 1);
            }
        }

        // ---- cloning ----
        internal static Object Instantiate(Object original, Transform parent)
        {
            var map = new Dictionary<object, object>();
            if (original is GameObject || original is Component)
            {
                GameObject src = original is Component ? ((Component)original).gameObject : (GameObject)original;
                GameObject copy = CloneObject(src, map, src.name + "(Clone)");
                Transform t = copy.transform;
                if (parent == null)
                {
                    t.localPosition = src.transform.position;
                    t.localRotation = src.transform.rotation;
                    t.localScale = src.transform.lossyScale;
                }
                foreach (var pair in map.ToArray()) if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
                if (parent != null) t.SetParent(parent, false);
                foreach (var o in Subtree(copy)) foreach (var c in o.components.ToArray()) Wake(c);
                return (Object)map[original];
            }
            var clone = (Object)Activator.CreateInstance(original.GetType(), true);
            map[original] = clone;
            CopyFields(original, clone, map);
            clone.name = original.name + "(Clone)";
            if (clone is ScriptableObject) { Send(clone, "Awake"); Send(clone, "OnEnable"); }
            return clone;
        }

        static GameObject CloneObject(GameObject src, Dictionary<object, object> map, string name)
        {
            var g = new GameObject(name) { tag = src.tag, layer = src.layer };
            g.active = src.active;
            map[src] = g;
            map[src.transform] = g.transform;
            g.transform.localPosition = src.transform.localPosition;
            g.transform.localRotation = src.transform.localRotation;
            g.transform.localScale = src.transform.localScale;
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                Attach(g, copy);
                map[c] = copy;
            }
            foreach (var child in src.transform.children)
            {
                var cg = CloneObject(child.gameObject, map, child.name);
                cg.transform.SetParent(g.transform, false);
            }
            return g;
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Runtime).Assembly;
                foreach (var f in t.GetFields(Fields))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) continue;
                    if (engine ? t == typeof(Object) || t == typeof(Component) : !IsSerialized(f)) continue;
                    f.SetValue(dst, CloneValue(f.GetValue(src), map, engine));
                }
            }
        }

        static object CloneValue(object v, Dictionary<object, object> map, bool shallow)
        {
            if (v == null) return null;
            object mapped;
            if (v is Object) return map.TryGetValue(v, out mapped) ? mapped : v;
            if (shallow || v is string || v.GetType().IsValueType) return v;
            if (v is Array)
            {
                var a = (Array)v;
                var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CloneValue(a.GetValue(i), map, false), i);
                return copy;
            }
            if (v is IList && v.GetType().IsGenericType)
            {
                var list = (IList)Activator.CreateInstance(v.GetType());
                foreach (var e in (IList)v) list.Add(CloneValue(e, map, false));
                return list;
            }
            if (!IsSerializableClass(v.GetType())) return v;
            var clone = Activator.CreateInstance(v.GetType(), true);
            CopyFields(v, clone, map);
            return clone;
        }

        // ---- messages ----
        static MethodInfo FindMethod(Type type, string name, int args)
        {
            string key = type.FullName + ":" + name + ":" + args;
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            for (Type t = type; found == null && !IsEngineBase(t); t = t.BaseType)
                found = t.GetMethods(Fields & ~BindingFlags.Static).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args);
            methods[key] = found;
            return found;
        }

        /// <summary>Calls a method by name, as Unity's messages do: the most-derived one of any access, with the value if it takes one.</summary>
        internal static bool TryCall(object target, string name, object value, out object result)
        {
            result = null;
            MethodInfo m1 = FindMethod(target.GetType(), name, 1), m = null;
            object[] args = null;
            if (m1 != null)
            {
                Type p = m1.GetParameters()[0].ParameterType;
                if (value == null) args = new[] { p.IsValueType ? Activator.CreateInstance(p) : null };
                else if (p.IsInstanceOfType(value)) args = new[] { value };
                else if (value is IConvertible && (p.IsPrimitive || p.IsEnum)) args = new[] { p.IsEnum ? Enum.ToObject(p, value) : Convert.ChangeType(value, p) };
                if (args != null) m = m1;
            }
            if (m == null || value == null)
            {
                MethodInfo m0 = FindMethod(target.GetType(), name, 0);
                if (m0 != null) { m = m0; args = null; }
            }
            if (m == null) return false;
            try { result = m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return true;
        }

        internal static object Call(object target, string name, object value, bool required)
        {
            object result;
            if (!TryCall(target, name, value, out result) && required)
                Debug.LogError("Method " + name + " not found on " + target.GetType().Name);
            return result;
        }

        /// <summary>A lifecycle message; an IEnumerator that it returns runs as a coroutine.</summary>
        internal static void Send(Object target, string name)
        {
            object result;
            if (TryCall(target, name, null, out result) && result is IEnumerator && target is MonoBehaviour)
                StartCoroutine((MonoBehaviour)target, (IEnumerator)result, name);
        }

        /// <summary>An animation event calls its function on the object's scripts with the parameter its signature takes.</summary>
        internal static void SendAnimationEvent(GameObject target, AnimationEvent e)
        {
            foreach (var c in target.components.OfType<MonoBehaviour>().ToList())
            {
                MethodInfo m = FindMethod(c.GetType(), e.functionName, 1);
                Type p = m == null ? null : m.GetParameters()[0].ParameterType;
                object arg = p == typeof(AnimationEvent) ? e : p == typeof(string) ? e.stringParameter : p == typeof(int) ? e.intParameter
                    : p == typeof(float) ? (object)e.floatParameter : null;
                object ignored;
                if (!c.destroyed) TryCall(c, e.functionName, arg, out ignored);
            }
        }

        internal static void SendMessage(IEnumerable<GameObject> targets, string name, object value, SendMessageOptions options)
        {
            bool received = false;
            object ignored;
            foreach (var g in targets.ToList())
                foreach (var c in g.components.OfType<MonoBehaviour>().ToList())
                    if (!c.destroyed && TryCall(c, name, value, out ignored)) received = true;
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        // ---- coroutines and Invoke ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, root = routine, methodName = methodName };
            c.stack.Push(routine);
            coroutines.Add(c);
            c.Step();
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (var c in coroutines.Where(c => c.owner == (object)owner && match(c)).ToList()) { c.done = true; coroutines.Remove(c); }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) c.done = true;
                else if (c.Ready(endOfFrame)) c.Step();
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void Invoke(MonoBehaviour target, string method, float delay, float repeat)
        {
            invocations.Add(new Invocation { target = target, method = method, time = Time.time + delay, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour target, string method)
        {
            invocations.RemoveAll(i => i.target == (object)target && (method == null || i.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour target, string method)
        {
            return invocations.Any(i => i.target == (object)target && i.method == method);
        }

        static void RunInvocations()
        {
            foreach (var inv in invocations.ToArray())
            {
                if (!invocations.Contains(inv) || Time.time < inv.time - 1e-4f) continue;
                if (inv.repeat > 0f) inv.time += inv.repeat;
                else invocations.Remove(inv);
                if (!inv.target.destroyed) Call(inv.target, inv.method, null, true);
            }
        }

        // ---- destruction ----
        internal static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            if (t > 0f) timedDestroys.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
            else if (!destroyQueue.Contains(obj)) destroyQueue.Add(obj);
        }

        static void RunDestroys()
        {
            foreach (var p in timedDestroys.Where(p => Time.time >= p.Key - 1e-4f).ToList()) { timedDestroys.Remove(p); destroyQueue.Add(p.Value); }
            var queue = destroyQueue.ToArray();
            destroyQueue.Clear();
            foreach (var o in queue) DestroyNow(o);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null || !dying.Add(obj)) return;
            if (obj is GameObject)
            {
                var g = (GameObject)obj;
                var all = Subtree(g);
                foreach (var o in all)
                    if (o.activeInHierarchy)
                        foreach (var b in o.components.OfType<Behaviour>().ToArray())
                            if (b.awoken && b.isEnabled && !b.destroyed) Send(b, "OnDisable");
                foreach (var o in all) foreach (var c in o.components.ToArray()) if (c.awoken && !c.destroyed) Send(c, "OnDestroy");
                if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
                foreach (var o in all) { o.destroyed = true; foreach (var c in o.components) c.destroyed = true; }
            }
            else if (obj is Transform) Debug.LogError("Can't destroy Transform component of '" + obj.name + "'.");
            else if (obj is Component)
            {
                var c = (Component)obj;
                if (c is Behaviour && c.awoken && ((Behaviour)c).isEnabled && c.owner.activeInHierarchy) Send(c, "OnDisable");
                if (c.awoken) Send(c, "OnDestroy");
                c.destroyed = true;
                c.owner.components.Remove(c);
            }
            else
            {
                if (obj is ScriptableObject) { Send(obj, "OnDisable"); Send(obj, "OnDestroy"); }
                obj.destroyed = true;
            }
            dying.Remove(obj);
            objects.RemoveAll(o => o.destroyed);
            components.RemoveAll(c => c.destroyed);
            invocations.RemoveAll(i => i.target.destroyed);
            foreach (var c in coroutines) if (c.owner.destroyed) c.done = true;
        }

        // ---- scenes ----
        internal static AsyncOperation QueueLoad(string name, LoadSceneMode mode)
        {
            if (!builders.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            var load = new SceneLoad { name = name, mode = mode, op = new AsyncOperation() };
            sceneLoads.Add(load);
            return load.op;
        }

        static void RunSceneLoads()
        {
            var loads = sceneLoads.ToArray();
            sceneLoads.Clear();
            foreach (var l in loads)
            {
                if (l.mode == LoadSceneMode.Single)
                {
                    foreach (var r in Roots().Where(g => g.scene != DontDestroyScene)) DestroyNow(r);
                    loadedScenes.Clear();
                    ActiveScene = l.name;
                }
                loadedScenes.Add(l.name);
                loading = true;
                buildingScene = l.name;
                try { builders[l.name](); }
                catch (Exception e) { Debug.LogException(e); }
                finally { buildingScene = null; }
                FinishLoading();
                l.op.isDone = true;
            }
        }

        // ---- the frame ----
        static void StartPhase()
        {
            for (int pass = 0; pass < 8; pass++)
            {
                var todo = components.OfType<MonoBehaviour>().Where(m => m.awoken && !m.started && m.isEnabled && m.owner.activeInHierarchy).ToList();
                if (todo.Count == 0) return;
                foreach (var m in todo)
                    if (!m.started && !m.destroyed && m.isEnabled && m.owner.activeInHierarchy) { m.started = true; Send(m, "Start"); }
            }
        }

        static void Phase(string message)
        {
            foreach (var m in components.OfType<MonoBehaviour>().ToArray())
                if (!m.destroyed && m.started && m.isEnabled && m.owner.activeInHierarchy) Send(m, message);
        }

        /// <summary>Overlapping colliders where one is a trigger: OnTriggerEnter, Stay and Exit to both objects; 3-D
        /// colliders by their boxes, 2-D ones (OnTriggerEnter2D...) by their boxes in x and y.</summary>
        static void RunTriggers()
        {
            var now = new HashSet<KeyValuePair<Component, Component>>();
            // Unlike Unity, which sends trigger messages only when one of the two colliders has a
            // Rigidbody (or Rigidbody2D) and tests the colliders' real shapes in its physics step,
            // this stub reports any overlapping pair of enabled, active colliders with a trigger,
            // whether or not a body is attached, and tests only their axis-aligned bounds.
            FindOverlaps(components.OfType<Collider>().Where(c => c.enabled && c.owner.activeInHierarchy).ToList(), c => c.isTrigger, (a, b) => a.bounds.Intersects(b.bounds), now);
            FindOverlaps(components.OfType<Collider2D>().Where(c => c.enabled && c.owner.activeInHierarchy).ToList(), c => c.isTrigger, (a, b) =>
            {
                Bounds p = a.bounds, q = b.bounds;
                return p.min.x <= q.max.x && p.max.x >= q.min.x && p.min.y <= q.max.y && p.max.y >= q.min.y;
            }, now);
            foreach (var pair in now) TriggerMessage(pair, touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach (var pair in touching.Where(p => !now.Contains(p) && !p.Key.destroyed && !p.Value.destroyed).ToList()) TriggerMessage(pair, "OnTriggerExit");
            touching = now;
        }

        static void FindOverlaps<T>(List<T> colliders, Func<T, bool> isTrigger, Func<T, T, bool> overlap, HashSet<KeyValuePair<Component, Component>> found) where T : Component
        {
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                    if ((isTrigger(colliders[i]) || isTrigger(colliders[j])) && overlap(colliders[i], colliders[j]))
                        found.Add(new KeyValuePair<Component, Component>(colliders[i], colliders[j]));
        }

        static void TriggerMessage(KeyValuePair<Component, Component> pair, string message)
        {
            if (pair.Key is Collider2D) message += "2D";
            SendMessage(new[] { pair.Key.gameObject }, message, pair.Value, SendMessageOptions.DontRequireReceiver);
            SendMessage(new[] { pair.Value.gameObject }, message, pair.Key, SendMessageOptions.DontRequireReceiver);
        }

        static GameObject mouseTarget;

        /// <summary>OnMouseDown to the nearest collider (3-D or 2-D) under the pointer as the main camera sees it, then
        /// OnMouseDrag to that object while the button is held and OnMouseUp when it is let go.</summary>
        static void RunMouse()
        {
            // Unity also sends OnMouseEnter, OnMouseOver, OnMouseExit and OnMouseUpAsButton. This
            // stub never sends them, only the down, drag and up messages.
            if (Input.GetMouseButtonDown(0) && Camera.main != null)
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                mouseTarget = Physics.RaycastAll(ray, float.PositiveInfinity, -1).Select(h => new KeyValuePair<GameObject, float>(h.collider.gameObject, h.distance))
                    .Concat(Physics2D.RaycastAll(ray.origin, Vector2.zero).Select(h => new KeyValuePair<GameObject, float>(h.collider.gameObject, h.transform.position.z - ray.origin.z)))
                    .OrderBy(h => h.Value).Select(h => h.Key).FirstOrDefault();
                if (mouseTarget != null) SendMessage(new[] { mouseTarget }, "OnMouseDown", null, SendMessageOptions.DontRequireReceiver);
            }
            if (mouseTarget == null || mouseTarget.destroyed) return;
            if (Input.GetMouseButton(0)) SendMessage(new[] { mouseTarget }, "OnMouseDrag", null, SendMessageOptions.DontRequireReceiver);
            else if (Input.GetMouseButtonUp(0)) { SendMessage(new[] { mouseTarget }, "OnMouseUp", null, SendMessageOptions.DontRequireReceiver); mouseTarget = null; }
        }

        /// <summary>
        /// A frame in this stub has no FixedUpdate phase and no physics step, unlike Unity, which
        /// runs FixedUpdate on its own fixed timestep. Trigger checks here happen once per frame,
        /// just before Update, with whatever the step passed in is.
        /// </summary>
        internal static void Frame(float step)
        {
            if (quit) return;
            if (loading) FinishLoading();
            Time.Advance(step);
            Input.BeginFrame();
            RunSceneLoads();
            StartPhase();
            RunTriggers();
            RunMouse();
            Phase("Update");
            RunCoroutines(false);
            RunInvocations();
            foreach (var a in components.OfType<Animator>().ToArray())
                if (!a.destroyed && a.isActiveAndEnabled) a.Advance(Time.deltaTime);
            Phase("LateUpdate");
            RunCoroutines(true);
            RunDestroys();
        }

        internal static void Quit()
        {
            if (loading) FinishLoading();
            foreach (var m in components.OfType<MonoBehaviour>().Where(m => !m.destroyed && m.owner.activeInHierarchy).ToArray())
                Send(m, "OnApplicationQuit");
            PlayerPrefs.Save();
            foreach (var r in Roots()) DestroyNow(r);
            quit = true;
        }
    }
}
