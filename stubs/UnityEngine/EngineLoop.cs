// Stands in for the Unity engine (UnityEngine): the player loop that drives every component, and Time.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float fixedTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
    }

    // Not Unity's: the loop a host or a test steps by hand, one fixed frame at a time.
    public static class EngineLoop
    {
        public const float FrameTime = 1f / 60f;
        const double Epsilon = 1e-5;

        internal static readonly List<GameObject> gameObjects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<double, Action>> _timers = new List<KeyValuePair<double, Action>>();
        static readonly List<KeyValuePair<double, Object>> _destroys = new List<KeyValuePair<double, Object>>();
        static readonly ConcurrentQueue<Action> _mainThread = new ConcurrentQueue<Action>();
        static readonly Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();
        static int _frame;
        static double _time;
        internal static bool quitCalled;

        public static bool quitRequested { get; private set; }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameTime - Epsilon);
            for (int i = 0; i < frames && !quitRequested; i++)
            {
                Step();
            }
        }

        public static void RunOnMainThread(Action a)
        {
            _mainThread.Enqueue(a);
        }

        public static void Step()
        {
            _frame++;
            _time = _frame * (double)FrameTime;
            // Every frame lasts exactly FrameTime, and realtimeSinceStartup follows this simulated
            // clock, not the wall clock as in Unity.
            Time.deltaTime = FrameTime;
            Time.fixedTime = (float)_time;
            Time.realtimeSinceStartup = Time.fixedTime;
            Input.BeginFrame();

            Action action;
            while (_mainThread.TryDequeue(out action))
            {
                Call(action);
            }
            foreach (Component c in components.ToArray())
            {
                if (!c._started && c._awoken && IsRunning(c))
                {
                    c._started = true;
                    Send(c, "Start");
                }
            }
            SendToRunning("Update");

            List<KeyValuePair<double, Action>> due = _timers.FindAll(t => t.Key <= _time + Epsilon);
            due.Sort((a, b) => a.Key.CompareTo(b.Key));
            _timers.RemoveAll(t => t.Key <= _time + Epsilon);
            foreach (KeyValuePair<double, Action> t in due)
            {
                Call(t.Value);
            }
            foreach (Coroutine co in _coroutines.ToArray())
            {
                if (co.owner == null || !co.owner.gameObject.activeInHierarchy)
                {
                    co.done = true;
                }
                else if (_frame >= co.resumeFrame && _time + Epsilon >= co.wakeTime)
                {
                    Resume(co);
                }
            }
            _coroutines.RemoveAll(co => co.done);

            SendToRunning("LateUpdate");
            // OnGUI is sent once per frame, whereas Unity calls it once per GUI event, at least
            // for layout and repaint.
            SendToRunning("OnGUI");

            List<KeyValuePair<double, Object>> dueDestroys = _destroys.FindAll(d => d.Key <= _time + Epsilon);
            _destroys.RemoveAll(d => d.Key <= _time + Epsilon);
            foreach (KeyValuePair<double, Object> d in dueDestroys)
            {
                DestroyNow(d.Value);
            }
            gameObjects.RemoveAll(go => go._destroyed);
            components.RemoveAll(c => c._destroyed);

            if (quitCalled && !quitRequested)
            {
                quitRequested = true;
                // Only OnApplicationQuit is sent here and the objects stay alive, while Unity then
                // disables and destroys them.
                foreach (Component c in components.ToArray())
                {
                    if (c is MonoBehaviour && !c._destroyed)
                    {
                        Send(c, "OnApplicationQuit");
                    }
                }
            }
        }

        // For tests: destroys every object and forgets every timer, coroutine, input and the time.
        public static void Reset()
        {
            foreach (GameObject go in gameObjects.ToArray())
            {
                if (go.transform.parent == null)
                {
                    DestroyNow(go);
                }
            }
            gameObjects.Clear();
            components.Clear();
            _coroutines.Clear();
            _timers.Clear();
            _destroys.Clear();
            Action ignored;
            while (_mainThread.TryDequeue(out ignored))
            {
            }
            Input.Clear();
            Resources.ClearPrefabs();
            _frame = 0;
            _time = 0;
            Time.deltaTime = 0f;
            Time.fixedTime = 0f;
            Time.realtimeSinceStartup = 0f;
            quitCalled = false;
            quitRequested = false;
        }

        static bool IsRunning(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            return mb != null && !mb._destroyed && mb._enabled && mb._gameObject.activeInHierarchy;
        }

        static void SendToRunning(string message)
        {
            foreach (Component c in components.ToArray())
            {
                if (c._started && IsRunning(c))
                {
                    Send(c, message);
                }
            }
        }

        static void Call(Action action)
        {
            try
            {
                action();
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo found;
            if (_methods.TryGetValue(key, out found))
            {
                return found;
            }
            for (Type t = type; t != null && found == null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length <= 1 && (found == null || m.GetParameters().Length == 0))
                    {
                        found = m;
                    }
                }
            }
            _methods[key] = found;
            return found;
        }

        // Calls a message method by name; an exception is logged and the caller goes on.
        internal static bool Send(Component c, string name, object arg = null)
        {
            MethodInfo m = FindMethod(c.GetType(), name);
            if (m == null)
            {
                return false;
            }
            try
            {
                object result = m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { arg });
                if (result is IEnumerator && c is MonoBehaviour)
                {
                    StartCoroutine((MonoBehaviour)c, (IEnumerator)result);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            catch (ArgumentException)
            {
                Debug.LogError("Failed to call function " + name + " of class " + c.GetType().Name + ": wrong arguments");
            }
            return true;
        }

        internal static void Awake(Component c)
        {
            if (c is MonoBehaviour && !c._awoken)
            {
                c._awoken = true;
                Send(c, "Awake");
            }
        }

        // Parents first, then children in sibling order; components in the order added.
        internal static void AwakeHierarchy(GameObject go)
        {
            if (go._destroyed || !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                if (!c._destroyed)
                {
                    Awake(c);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                AwakeHierarchy(child.gameObject);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { owner = owner, routine = routine };
            Resume(co);
            if (!co.done)
            {
                _coroutines.Add(co);
            }
            return co;
        }

        static void Resume(Coroutine co)
        {
            try
            {
                if (!co.routine.MoveNext())
                {
                    co.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                co.done = true;
                return;
            }
            // Only WaitForSeconds delays by time, and any other yielded value, a nested
            // IEnumerator or Coroutine included, waits one frame. Unity instead waits for a
            // yielded coroutine to finish, and for WaitForEndOfFrame or WaitForFixedUpdate to
            // come.
            WaitForSeconds wait = co.routine.Current as WaitForSeconds;
            co.resumeFrame = _frame + 1;
            co.wakeTime = wait != null ? _time + wait.seconds : 0;
        }

        internal static void Invoke(MonoBehaviour target, string methodName, float time)
        {
            _timers.Add(new KeyValuePair<double, Action>(_time + time, delegate
            {
                if (target != null)
                {
                    MethodInfo m = FindMethod(target.GetType(), methodName);
                    if (m == null)
                    {
                        Debug.LogError("Trying to Invoke method: " + target.GetType().Name + "." + methodName + " couldn't be called.");
                        return;
                    }
                    m.Invoke(target, null);
                }
            }));
        }

        internal static void Destroy(Object obj, float t)
        {
            if ((object)obj != null)
            {
                _destroys.Add(new KeyValuePair<double, Object>(_time + t, obj));
            }
        }

        static void DestroyNow(Object obj)
        {
            // Destroying a Transform is silently ignored here, while Unity logs an error instead.
            if (obj._destroyed || obj is Transform)
            {
                return;
            }
            GameObject go = obj as GameObject;
            Component component = obj as Component;
            if (go != null)
            {
                foreach (Transform child in go.transform.children.ToArray())
                {
                    DestroyNow(child.gameObject);
                }
                foreach (Component c in go.components.ToArray())
                {
                    if (!(c is Transform))
                    {
                        DestroyNow(c);
                    }
                }
                if (go.transform.parent != null)
                {
                    go.transform.parent.children.Remove(go.transform);
                }
                go.transform._destroyed = true;
            }
            else if (component != null)
            {
                // No OnDisable is sent here before OnDestroy, while Unity first disables an
                // enabled behaviour on an active object.
                if (component._awoken)
                {
                    Send(component, "OnDestroy");
                }
                component._gameObject.components.Remove(component);
            }
            obj._destroyed = true;
        }

        // Copies an object with its children and components; references inside the copied
        // hierarchy point at the copies. Awake runs once the copy is wired.
        internal static Object Clone(Object original)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Behaviour)
                {
                    CopyFields((Component)pair.Key, (Component)pair.Value, map);
                }
            }
            copy._activeSelf = source._activeSelf;
            AwakeHierarchy(copy);
            return map[original];
        }

        internal static Object Clone(Object original, Vector3 position, Quaternion rotation)
        {
            Object copy = Clone(original);
            Transform t = copy is GameObject ? ((GameObject)copy).transform : ((Component)copy).transform;
            t.position = position;
            t.rotation = rotation;
            return copy;
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, source.transform.GetType(), parent != null && source._activeSelf);
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            if (parent != null)
            {
                copy.transform.SetParent(parent, false);
            }
            foreach (Component c in source.components)
            {
                if (!(c is Transform) && !c._destroyed)
                {
                    map[c] = copy.AddComponent(c.GetType());
                }
            }
            foreach (Transform child in source.transform.children)
            {
                CopyTree(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        static void CopyFields(Component source, Component copy, Dictionary<Object, Object> map)
        {
            ((Behaviour)copy)._enabled = ((Behaviour)source)._enabled;
            for (Type t = source.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Every instance field is copied, private and non-serialized ones included,
                    // while Unity's Instantiate copies only serialized fields and leaves the
                    // others as the constructor set them.
                    f.SetValue(copy, CopyValue(f.GetValue(source), map));
                }
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            Object obj = value as Object;
            Object mapped;
            if ((object)obj != null)
            {
                return map.TryGetValue(obj, out mapped) ? mapped : obj;
            }
            if (value is RectOffset)
            {
                RectOffset r = (RectOffset)value;
                return new RectOffset { left = r.left, right = r.right, top = r.top, bottom = r.bottom };
            }
            if (value is UnityEvent)
            {
                UnityEvent e = (UnityEvent)Activator.CreateInstance(value.GetType());
                e.CopyListeners((UnityEvent)value, call => (UnityAction)CopyValue(call, map));
                return e;
            }
            // A delegate bound inside the copied hierarchy, directly or through the values a
            // lambda captured, is bound to the copies, as Unity's persistent calls are.
            Delegate d = value as Delegate;
            if (d != null && d.Target != null && !(d.Target is Object && !map.ContainsKey((Object)d.Target)))
            {
                object target = d.Target;
                if (target.GetType().IsDefined(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute)))
                {
                    target = target.GetType().GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(d.Target, null);
                    foreach (FieldInfo f in target.GetType().GetFields())
                    {
                        f.SetValue(target, CopyValue(f.GetValue(target), map));
                    }
                }
                return Delegate.CreateDelegate(d.GetType(), CopyValue(target, map), d.Method);
            }
            IList list = value as IList;
            if (list != null && !(value is string))
            {
                IList copy = value is Array ? (IList)Array.CreateInstance(value.GetType().GetElementType(), list.Count) : (IList)Activator.CreateInstance(value.GetType());
                for (int i = 0; i < list.Count; i++)
                {
                    if (copy is Array)
                    {
                        copy[i] = CopyValue(list[i], map);
                    }
                    else
                    {
                        copy.Add(CopyValue(list[i], map));
                    }
                }
                return copy;
            }
            // Instances of plain [Serializable] classes are shared with the source here, while
            // Unity copies them by value.
            return value;
        }
    }
}
