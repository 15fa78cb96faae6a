// Stand-in for Unity's player loop: frames, lifecycle messages by reflection, coroutines, Invoke and HoldAwake.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Coroutine = UnityEngine.Coroutine;

namespace StandIn
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class RunFirstAttribute : Attribute
    {
    }

    public interface IVisible
    {
        string Describe();
    }

    public static class Engine
    {
        public static float FrameTime = 1f / 60f;

        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<Component> Components = new List<Component>();
        internal static readonly List<Coroutine> Routines = new List<Coroutine>();
        internal static readonly List<Invocation> Invokes = new List<Invocation>();
        internal static GameObject Constructing;
        internal static int Sequence;
        internal static int LoadingAsset;
        internal static int FrameCount;
        internal static bool InFrame;
        internal static Action PendingLoad;
        private static readonly List<Component> _pending = new List<Component>();
        private static readonly Dictionary<(Type, string, bool), MethodInfo> _methods = new Dictionary<(Type, string, bool), MethodInfo>();
        private static int _hold, _generation;

        public static event Action FixedStepped;
        public static event Action Updated;
        public static event Action LateUpdated;
        public static event Action Resetting;

        public static void Frames(int n)
        {
            for (int i = 0; i < n; i++)
                Frame();
        }

        public static void Seconds(float s) => Frames((int)Math.Ceiling(s / FrameTime - 1e-4));

        public static void Frame()
        {
            InFrame = true;
            FrameCount++;
            UnityEngine.Input.BeginFrame();
            Time.Advance(FrameTime);
            Broadcast("Start");
            while (Time.FixedDue())
            {
                Time.StepFixed(true);
                Broadcast("FixedUpdate");
                FixedStepped?.Invoke();
                Time.StepFixed(false);
                Broadcast("Start");
            }
            Broadcast("Update");
            RunInvokes();
            RunRoutines(false);
            Updated?.Invoke();
            Broadcast("LateUpdate");
            LateUpdated?.Invoke();
            GUI._drawn.Clear();
            Broadcast("OnGUI");
            RunRoutines(true);
            UnityEngine.Input.EndFrame();
            Objects.RemoveAll(o => o._destroyed);
            Components.RemoveAll(c => c._destroyed);
            InFrame = false;
            Action load = PendingLoad;
            PendingLoad = null;
            load?.Invoke();
        }

        public static void Reset()
        {
            _hold = 0;
            _generation++;
            _pending.Clear();
            PendingLoad = null;
            foreach (GameObject go in Live().Where(go => go.transform.parent == null))
                Destroy(go);
            Objects.Clear();
            Components.Clear();
            Routines.Clear();
            Invokes.Clear();
            InFrame = false;
            FrameCount = 0;
            SceneManager.Clear();
            Time.Clear();
            UnityEngine.Input.Clear();
            Resources.Clear();
            PlayerPrefs.Reload();
            Host.Clear();
            Resetting?.Invoke();
        }

        public static IDisposable HoldAwake()
        {
            _hold++;
            return new Hold();
        }

        private sealed class Hold : IDisposable
        {
            private readonly int _of = _generation;
            private bool _released;

            public void Dispose()
            {
                if (_released || _of != _generation)
                    return;
                _released = true;
                if (--_hold > 0)
                    return;
                Component[] ready = _pending.OrderBy(c => c.GetType().IsDefined(typeof(RunFirstAttribute), true) ? 0 : 1)
                    .ThenBy(c => c._seq).ToArray();
                _pending.Clear();
                foreach (Component c in ready)
                    Wake(c);
            }
        }

        internal static GameObject[] Live() => Objects.Where(o => !o._destroyed).ToArray();

        internal static void Wake(Component c)
        {
            if (c._destroyed || !c.gameObject.activeInHierarchy)
                return;
            if (!c._awoken)
            {
                if (_hold > 0)
                {
                    if (!_pending.Contains(c))
                        _pending.Add(c);
                    return;
                }
                c._awoken = true;
                Call(c, "Awake");
                if (c._destroyed || !c.gameObject.activeInHierarchy)
                    return;
            }
            if (!c._enabledCalled && c.IsEnabled)
            {
                c._enabledCalled = true;
                Call(c, "OnEnable");
            }
        }

        private static void Sleep(Component c)
        {
            if (c._enabledCalled)
            {
                c._enabledCalled = false;
                Call(c, "OnDisable");
            }
        }

        internal static void ActiveChanged(GameObject go, bool active)
        {
            if (go._asset || go._destroyed)
                return;
            foreach (Component c in go._components.ToArray())
            {
                if (active)
                    Wake(c);
                else
                {
                    Sleep(c);
                    (c as MonoBehaviour)?.StopAllCoroutines();
                }
            }
            foreach (Transform child in go.transform._children.ToArray())
            {
                if (child.gameObject._activeSelf)
                    ActiveChanged(child.gameObject, active);
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b._gameObject == null || b._gameObject._asset || !b._awoken || !b._gameObject.activeInHierarchy)
                return;
            if (b._enabled)
                Wake(b);
            else
                Sleep(b);
        }

        /// <summary>
        /// Unity delays the actual destruction until after the current Update loop. Here OnDisable
        /// and OnDestroy run and _destroyed is set during this call, and only the removal from
        /// Objects and Components waits for the end of Frame.
        /// </summary>
        internal static void Destroy(UnityEngine.Object obj)
        {
            if (!obj)
                return;
            if (obj is GameObject go)
            {
                DestroyTree(go);
                go.transform._parent?._children.Remove(go.transform);
                go.transform._parent = null;
            }
            else if (obj is Transform)
                Debug.LogError("Destroying the transform component is not allowed.");
            else if (obj is Component c)
            {
                Kill(c);
                c._gameObject._components.Remove(c);
            }
            else
                obj._destroyed = true;
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (Component c in go._components.ToArray())
                Kill(c);
            go._destroyed = true;
            foreach (Transform child in go.transform._children.ToArray())
                DestroyTree(child.gameObject);
        }

        private static void Kill(Component c)
        {
            if (c._destroyed)
                return;
            Sleep(c);
            if (c is MonoBehaviour mb)
            {
                mb.StopAllCoroutines();
                mb.CancelInvoke();
            }
            if (c._awoken)
                Call(c, "OnDestroy");
            c._destroyed = true;
        }

        private static void Broadcast(string message)
        {
            bool start = message == "Start";
            foreach (Component c in Components.ToArray())
            {
                if (c._enabledCalled && !c._destroyed && c._started != start)
                {
                    c._started = true;
                    Call(c, message);
                }
            }
        }

        internal static MethodInfo FindMessage(Type type, string name, bool withArg)
        {
            if (!_methods.TryGetValue((type, name, withArg), out MethodInfo found))
            {
                for (Type t = type; found == null && !Cloner.IsBase(t); t = t.BaseType)
                {
                    MethodInfo[] named = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == name && !m.IsGenericMethodDefinition).ToArray();
                    found = named.FirstOrDefault(m => m.GetParameters().Length == (withArg ? 1 : 0))
                        ?? (withArg ? named.FirstOrDefault(m => m.GetParameters().Length == 0) : null);
                }
                _methods[(type, name, withArg)] = found;
            }
            return found;
        }

        internal static void Call(UnityEngine.Object target, string name) => Call(target, FindMessage(target.GetType(), name, false), null);

        private static void Call(UnityEngine.Object target, MethodInfo method, object arg)
        {
            try
            {
                object result = method?.Invoke(target, method.GetParameters().Length == 1 ? new[] { arg } : null);
                // Here any message whose method returns an IEnumerator is started as a coroutine,
                // Awake and Update included. Unity runs only some messages, such as Start, as
                // coroutines.
                if (result is IEnumerator routine && target is MonoBehaviour mb)
                    StartRoutine(mb, routine, method.Name);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal static void SendMessage(GameObject go, string name, bool withArg, object arg)
        {
            if (!go.activeInHierarchy)
                return;
            foreach (Component c in go._components.ToArray())
                Call(c, FindMessage(c.GetType(), name, withArg), arg);
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var r = new Coroutine { _owner = owner, _root = routine, _method = method };
            r._stack.Push(routine);
            Routines.Add(r);
            Step(r);
            return r;
        }

        private static void Step(Coroutine r)
        {
            r._endOfFrame = false;
            r._waitFor = null;
            r._until = 0;
            while (!r._done)
            {
                IEnumerator top = r._stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    r._done = true;
                    break;
                }
                if (r._done)
                    break;
                if (!more)
                {
                    r._stack.Pop();
                    r._done = r._stack.Count == 0;
                    foreach (Coroutine waiting in Routines.Where(w => r._done && w._waitFor == r && !w._done).ToArray())
                        Step(waiting);
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    r._stack.Push(nested);
                    continue;
                }
                r._frame = FrameCount;
                r._until = current is WaitForSeconds wait ? Time.timeAsDouble + wait._seconds : 0;
                r._endOfFrame = current is WaitForEndOfFrame;
                r._waitFor = current as Coroutine;
                return;
            }
        }

        private static void RunRoutines(bool endOfFrame)
        {
            foreach (Coroutine r in Routines.ToArray())
            {
                if (!r._done && (endOfFrame ? r._endOfFrame : !r._endOfFrame && r._frame < FrameCount
                    && (r._waitFor == null || r._waitFor._done) && Time.timeAsDouble >= r._until))
                    Step(r);
            }
            Routines.RemoveAll(r => r._done);
        }

        internal sealed class Invocation
        {
            public MonoBehaviour Owner;
            public string Method;
            public double Due;
            public float Repeat;
            public int Frame;
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat) =>
            Invokes.Add(new Invocation { Owner = owner, Method = method, Due = Time.timeAsDouble + delay, Repeat = repeat, Frame = FrameCount });

        private static void RunInvokes()
        {
            foreach (Invocation i in Invokes.ToArray())
            {
                if (i.Frame >= FrameCount || i.Due > Time.timeAsDouble + 1e-6 || !Invokes.Contains(i))
                    continue;
                if (i.Repeat >= 0f)
                {
                    i.Due += i.Repeat;
                    i.Frame = FrameCount;
                }
                else
                    Invokes.Remove(i);
                Call(i.Owner, FindMessage(i.Owner.GetType(), i.Method, false), null);
            }
        }
    }
}
