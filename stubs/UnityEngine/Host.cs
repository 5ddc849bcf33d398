// Stand-in for the Unity player itself: the scene load, the frame loop, lifecycle calls by name, Invoke,
// coroutines, destroy at the end of the frame and level reloads. Host is not part of Unity's API: it is what
// the example and the tests call to do the engine's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using com.ootii.Messages;
using DG.Tweening;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Host
    {
        internal class Pending
        {
            public MonoBehaviour Target;
            public Object Victim;
            public string Method;
            public float Due;
        }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Pending> invokes = new List<Pending>();
        internal static List<Pending> destroys = new List<Pending>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static bool loading;
        static bool reload;
        static float fixedTime;

        /// <summary>
        /// The builder Application.LoadLevel runs again.
        /// </summary>
        public static Action Level;
        public static List<string> Errors = new List<string>();
        /// <summary>
        /// (kind, text) of each log line; when unset, lines are printed.
        /// </summary>
        public static Action<string, string> OnLog;

        public static void BeginScene()
        {
            loading = true;
        }

        /// <summary>
        /// Awakes every component of the active objects in creation order; Start follows in the first frame.
        /// </summary>
        public static void EndScene()
        {
            loading = false;
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.destroyed && mb.gameObject.activeInHierarchy) Wake(mb);
            }
        }

        public static GameObject Prefab(GameObject go)
        {
            go.asset = true;
            return go;
        }

        public static void PressKey(KeyCode key)
        {
            Input.pressed.Add(key);
        }

        /// <summary>
        /// A player's tap: pointer handlers of the object, then its button or toggle if it is interactable.
        /// </summary>
        public static void Click(GameObject go)
        {
            PointerEventData e = new PointerEventData();
            foreach (IPointerDownHandler h in go.GetComponents<IPointerDownHandler>()) h.OnPointerDown(e);
            foreach (IPointerUpHandler h in go.GetComponents<IPointerUpHandler>()) h.OnPointerUp(e);
            foreach (IPointerClickHandler h in go.GetComponents<IPointerClickHandler>()) h.OnPointerClick(e);
            UI.Button b = go.GetComponent<UI.Button>();
            if (b != null && b.interactable && b.isActiveAndEnabled) b.onClick.Invoke();
            UI.Toggle t = go.GetComponent<UI.Toggle>();
            if (t != null && t.interactable && t.isActiveAndEnabled) t.isOn = !t.isOn;
        }

        public static void Frames(int n, float dt = 0.02f)
        {
            for (int i = 0; i < n; i++) Frame(dt);
        }

        public static void Seconds(float s, float dt = 0.02f)
        {
            for (float t = 0; t < s - 1e-4f; t += dt) Frame(dt);
        }

        public static void Frame(float dt = 0.02f)
        {
            Time.unscaledDeltaTime = dt;
            Time.unscaledTime += dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.frameCount++;

            Each(null);
            fixedTime += Time.deltaTime;
            while (fixedTime >= Time.fixedDeltaTime - 1e-5f && Time.timeScale > 0)
            {
                fixedTime -= Time.fixedDeltaTime;
                float frameDelta = Time.deltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Each("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
                Time.deltaTime = frameDelta;
            }
            Each("Update");
            RunInvokes();
            RunCoroutines();
            MessageDispatcher.Tick();
            DOTween.Tick();
            Each("LateUpdate");

            Input.pressed.Clear();
            foreach (Pending p in destroys.ToArray())
            {
                if (p.Due <= Time.time)
                {
                    destroys.Remove(p);
                    DestroyNow(p.Victim);
                }
            }
            if (reload)
            {
                reload = false;
                foreach (GameObject g in objects.ToArray())
                {
                    if (g.transform.parent == null && !g.keep) DestroyNow(g);
                }
                if (Level != null) Level();
            }
        }

        /// <summary>
        /// Destroys every object and forgets messages, tweens, invokes, purchases, time and input; files stay.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject g in objects.ToArray())
            {
                if (g.transform.parent == null) DestroyNow(g);
            }
            objects.Clear();
            behaviours.Clear();
            invokes.Clear();
            destroys.Clear();
            coroutines.Clear();
            Physics.contacts.Clear();
            MessageDispatcher.ClearAll();
            DOTween.KillAll();
            Unibill.Unibiller.ResetForHost();
            Time.timeScale = 1;
            Time.time = Time.unscaledTime = 0;
            fixedTime = 0;
            Input.pressed.Clear();
            Input.acceleration = Vector3.zero;
            Application.OpenedURLs.Clear();
            Errors.Clear();
            loading = reload = false;
            Random.InitState(0);
        }

        internal static void LoadLevel()
        {
            reload = true;
        }

        internal static void Log(string kind, string text)
        {
            if (kind != "Log" && kind != "Warning") Errors.Add(text);
            if (OnLog != null) OnLog(kind, text);
            else Console.WriteLine("[" + kind + "] " + text);
        }

        static void Each(string method)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.destroyed || !mb.enabled || !mb.gameObject.activeInHierarchy) continue;
                if (!mb.started)
                {
                    mb.started = true;
                    Call(mb, "Start");
                    if (mb.destroyed || !mb.enabled || !mb.gameObject.activeInHierarchy) continue;
                }
                if (method != null) Call(mb, method);
            }
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (loading) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (mb.enabled && !mb.onEnabled && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.onEnabled = true;
                Call(mb, "OnEnable");
            }
        }

        internal static void Sleep(MonoBehaviour mb)
        {
            if (!mb.onEnabled) return;
            mb.onEnabled = false;
            Call(mb, "OnDisable");
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (loading) return;
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed) continue;
                if (nowActive && go.activeInHierarchy) Wake(mb);
                else if (!nowActive) Sleep(mb);
            }
            // A deactivated object's coroutines stop, as in Unity.
            if (!nowActive) coroutines.RemoveAll(r => r.Owner.gameObject == go);
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.selfActive) ActiveChanged(child.gameObject, nowActive);
            }
        }

        /// <summary>
        /// The most derived method of that name taking argCount parameters, non-public ones included.
        /// </summary>
        internal static MethodInfo Find(Type type, string name, int argCount)
        {
            string key = type.FullName + "." + name + "/" + argCount;
            MethodInfo m;
            if (methods.TryGetValue(key, out m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argCount);
            }
            methods[key] = m;
            return m;
        }

        /// <summary>
        /// Calls a lifecycle or message method by name; an exception is logged and the loop goes on.
        /// </summary>
        internal static void Call(MonoBehaviour mb, string name, object arg = null)
        {
            MethodInfo m = Find(mb.GetType(), name, arg == null ? 0 : 1);
            if (m == null) return;
            try
            {
                object r = m.Invoke(mb, arg == null ? null : new[] { arg });
                // Any called method that returns an IEnumerator runs as a coroutine here, Awake,
                // Update or an invoked method included. Unity starts only Start and certain event
                // messages that way.
                if (r is IEnumerator) Run(mb, (IEnumerator)r);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal static Coroutine Run(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { Owner = owner, Routine = routine };
            if (Step(c)) coroutines.Add(c);
            return c;
        }

        static bool Step(Coroutine c)
        {
            try
            {
                return c.Routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return false;
            }
        }

        static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!coroutines.Contains(c)) continue;
                // Each live coroutine moves one step a frame, whatever it yielded. The yielded
                // value is never read, so a wait or a nested routine does not hold it back, unlike
                // Unity.
                if (c.Owner.destroyed || !c.Owner.gameObject.activeInHierarchy || !Step(c)) coroutines.Remove(c);
            }
        }

        static void RunInvokes()
        {
            foreach (Pending p in invokes.ToArray())
            {
                if (p.Due > Time.time) continue;
                invokes.Remove(p);
                if (!p.Target.destroyed) Call(p.Target, p.Method);
            }
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            destroys.Add(new Pending { Victim = obj, Due = Time.time + t });
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            GameObject go = obj as GameObject;
            if (go == null)
            {
                Component c = (Component)obj;
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null) Ending(mb);
                c.gameObject.components.Remove(c);
                c.destroyed = true;
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour) Ending((MonoBehaviour)c);
            }
            foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            foreach (Component c in go.components) c.destroyed = true;
            go.destroyed = true;
            objects.Remove(go);
        }

        static void Ending(MonoBehaviour mb)
        {
            Sleep(mb);
            if (mb.awoken) Call(mb, "OnDestroy");
            mb.destroyed = true;
            behaviours.Remove(mb);
        }

        /// <summary>
        /// Copies an object with its children and its components' field values; references into the copied
        /// hierarchy point at the copies.
        /// </summary>
        internal static Object Clone(Object original)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            bool wasLoading = loading;
            loading = true;
            GameObject copy = CloneTree(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.ToArray())
            {
                if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
            }
            loading = wasLoading;
            if (!loading && copy.activeInHierarchy) ActiveChanged(copy, true);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.layer = source.layer;
            // An asset's root is copied active even when it is inactive, whereas Unity's
            // Instantiate keeps the prefab root's active state.
            copy.selfActive = source.selfActive || (parent == null && source.asset);
            map[source] = copy;
            foreach (Component c in source.components)
            {
                map[c] = c.GetType() == typeof(Transform) ? copy.transform : copy.AddComponent(c.GetType());
            }
            Transform t = copy.transform;
            t.SetParent(parent, false);
            t.localPosition = source.transform.localPosition;
            t.localRotation = source.transform.localRotation;
            t.localScale = source.transform.localScale;
            foreach (Transform child in source.transform.children) CloneTree(child.gameObject, t, map);
            return copy;
        }

        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Transform); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool engine = t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
                    if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    // UnityEvent fields are left as the new component made them, so a clone loses
                    // their listeners; Unity's Instantiate copies their persistent listeners.
                    if (f.IsNotSerialized || typeof(Events.UnityEventBase).IsAssignableFrom(f.FieldType)) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            Object mapped;
            if (o != null && map.TryGetValue(o, out mapped)) return mapped;
            Array a = value as Array;
            if (a != null)
            {
                Array copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            // A plain serializable class is copied, as each clone gets its own.
            if (value != null && ReferenceEquals(o, null) && !(value is string) && value.GetType().IsClass && value.GetType().IsSerializable)
            {
                // The copy is one level deep: its own reference fields still point at the
                // original's objects, whereas Unity's serialization copies nested serializable
                // data as well.
                return typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);
            }
            return value;
        }
    }
}
