// Stand-in for UnityEngine (Unity's engine): MonoBehaviour with its callbacks by name, Invoke and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal IEnumerator m_Root;
        internal string m_Name;
        internal bool m_Done;
        internal Coroutine m_WaitFor;
        internal double m_ResumeAt;
        internal int m_ResumeFrame;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken, m_Started, m_OnEnabled;
        class Pending { internal string name; internal double due; internal float rate; }
        readonly List<Pending> m_Invokes = new List<Pending>();
        readonly List<Coroutine> m_Routines = new List<Coroutine>();

        public static void print(object message) { Debug.Log(message); }

        // Awake when the object is first active in the scene, then OnEnable/OnDisable as enabled && active changes.
        internal override void UpdateState()
        {
            if (m_Dying || m_GameObject == null || m_GameObject.m_Dying || !m_GameObject.m_InScene) return;
            bool active = m_GameObject.activeInHierarchy;
            if (active && !m_Awoken)
            {
                m_Awoken = true;
                Callbacks.Send(this, "Awake");
                if (m_Dying) return;
                active = m_GameObject.activeInHierarchy;
            }
            bool want = active && enabled;
            if (want == m_OnEnabled) return;
            m_OnEnabled = want;
            if (!active) StopAllCoroutines();
            Callbacks.Send(this, want ? "OnEnable" : "OnDisable");
        }

        internal override void OnKill()
        {
            if (m_OnEnabled) { m_OnEnabled = false; Callbacks.Send(this, "OnDisable"); }
            if (m_Awoken) Callbacks.Send(this, "OnDestroy");
            m_Invokes.Clear();
            StopAllCoroutines();
        }

        internal override void CopyFrom(Component src, Dictionary<Object, Object> map)
        {
            base.CopyFrom(src, map);
            Serialized.CopyFields(src, this, map, 0);
            Serialized.Init(this, 0);
        }

        public void Invoke(string methodName, float time)
        {
            m_Invokes.Add(new Pending { name = methodName, due = Engine.Now + time, rate = -1f });
        }
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            if (repeatRate <= 0.00001f) { Host.Print("error", "Invoke repeat rate has to be larger than 0.00001F"); return; }
            m_Invokes.Add(new Pending { name = methodName, due = Engine.Now + time, rate = repeatRate });
        }
        public void CancelInvoke() { m_Invokes.Clear(); }
        public void CancelInvoke(string methodName) { m_Invokes.RemoveAll(p => p.name == methodName); }

        internal void RunInvokes()
        {
            if (m_Invokes.Count == 0) return;
            foreach (var p in m_Invokes.ToArray())
            {
                for (int guard = 0; guard < 1000 && !m_Dying && p.due <= Engine.Now + Engine.Eps && m_Invokes.Contains(p); guard++)
                {
                    if (p.rate > 0) p.due += p.rate;
                    else m_Invokes.Remove(p);
                    MethodInfo m = Callbacks.Find(GetType(), p.name, false);
                    if (m == null) Host.Print("error", "Trying to Invoke method: " + GetType().Name + "." + p.name + " couldn't be called.");
                    else Callbacks.Run(this, m, null);
                }
            }
        }

        public Coroutine StartCoroutine(IEnumerator routine) { return Begin(routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Callbacks.Find(GetType(), methodName, value != null);
            var e = m == null ? null : Callbacks.Run(this, m, value) as IEnumerator;
            if (e == null)
            {
                Host.Print("error", "Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return Begin(e, methodName);
        }
        public void StopCoroutine(string methodName) { Stop(r => r.m_Name == methodName); }
        public void StopCoroutine(IEnumerator routine) { Stop(r => r.m_Root == routine); }
        public void StopAllCoroutines() { Stop(r => true); }
        void Stop(Predicate<Coroutine> match)
        {
            foreach (var r in m_Routines.FindAll(match)) r.m_Done = true;
            m_Routines.RemoveAll(match);
        }

        Coroutine Begin(IEnumerator routine, string name)
        {
            if (m_GameObject == null || !m_GameObject.activeInHierarchy || !m_GameObject.m_InScene)
            {
                Host.Print("error", "Coroutine couldn't be started because the game object '" + (m_GameObject != null ? m_GameObject.name : "") + "' is inactive!");
                return null;
            }
            var r = new Coroutine { m_Root = routine, m_Name = name };
            r.m_Stack.Push(routine);
            m_Routines.Add(r);
            Advance(r);
            return r;
        }

        // Runs the coroutine to its next yield: null/number waits a frame, WaitForSeconds game time,
        // a nested IEnumerator runs inside it, a Coroutine is waited for.
        void Advance(Coroutine r)
        {
            while (!r.m_Done)
            {
                IEnumerator top = r.m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { Callbacks.Report(ex, this, r.m_Name ?? "coroutine"); Finish(r); return; }
                if (r.m_Done) return;
                if (!more)
                {
                    r.m_Stack.Pop();
                    if (r.m_Stack.Count == 0) { Finish(r); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator) { r.m_Stack.Push((IEnumerator)y); continue; }
                r.m_ResumeFrame = Engine.Frame + 1;
                if (y is Coroutine) r.m_WaitFor = (Coroutine)y;
                else if (y is WaitForSeconds) r.m_ResumeAt = Engine.Now + ((WaitForSeconds)y).m_Seconds;
                return;
            }
        }
        void Finish(Coroutine r) { r.m_Done = true; m_Routines.Remove(r); }

        internal void RunCoroutines()
        {
            if (m_Routines.Count == 0) return;
            foreach (var r in m_Routines.ToArray())
            {
                if (r.m_Done || m_Dying) continue;
                if (r.m_WaitFor != null && !r.m_WaitFor.m_Done) continue;
                if (Engine.Frame < r.m_ResumeFrame || Engine.Now + Engine.Eps < r.m_ResumeAt) continue;
                r.m_WaitFor = null;
                Advance(r);
            }
        }
    }

    // Finds and calls the project's methods by name, as Unity does for its messages.
    internal static class Callbacks
    {
        static readonly Dictionary<(Type, string, bool), MethodInfo> s_Cache = new Dictionary<(Type, string, bool), MethodInfo>();
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // The most derived method of that name (private ones too) taking at most one argument;
        // at that level the one taking an argument when withArg, else the one taking none.
        internal static MethodInfo Find(Type type, string name, bool withArg)
        {
            var key = (type, name, withArg);
            MethodInfo found;
            if (s_Cache.TryGetValue(key, out found)) return found;
            for (var t = type; t != null && t != typeof(object) && !Serialized.IsEngineType(t) && found == null; t = t.BaseType)
                foreach (var m in t.GetMethods(Declared))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition || m.GetParameters().Length > 1) continue;
                    if (found == null || m.GetParameters().Length == (withArg ? 1 : 0)) found = m;
                }
            return s_Cache[key] = found;
        }

        internal static bool Send(MonoBehaviour mb, string name, object arg = null)
        {
            MethodInfo m = Find(mb.GetType(), name, arg != null);
            if (m == null) return false;
            var result = Run(mb, m, arg) as IEnumerator;
            if (result != null) mb.StartCoroutine(result);
            return true;
        }

        internal static bool SendToObject(GameObject go, string name, object arg)
        {
            if (!go.activeInHierarchy) return false;
            bool found = false;
            foreach (var c in go.m_Components.ToArray())
            {
                var mb = c as MonoBehaviour;
                if (mb == null || mb.m_Destroyed) continue;
                MethodInfo m = Find(mb.GetType(), name, arg != null);
                if (m == null) continue;
                found = true;
                Run(mb, m, arg);
            }
            return found;
        }

        internal static object Run(MonoBehaviour target, MethodInfo m, object arg)
        {
            try
            {
                var ps = m.GetParameters();
                return m.Invoke(target, ps.Length == 0 ? null : new[] { Argument(arg, ps[0].ParameterType) });
            }
            catch (TargetInvocationException ex) { Report(ex.InnerException ?? ex, target, m.Name); }
            catch (ArgumentException ex) { Report(ex, target, m.Name); }
            return null;
        }

        static object Argument(object arg, Type t)
        {
            var ev = arg as AnimationEvent;
            if (ev != null && t != typeof(AnimationEvent))
            {
                if (t == typeof(int)) arg = ev.intParameter;
                else if (t == typeof(float)) arg = ev.floatParameter;
                else if (t == typeof(string)) arg = ev.stringParameter;
                else arg = ev.objectReferenceParameter;
            }
            if (arg == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t.IsInstanceOfType(arg)) return arg;
            if (arg is IConvertible && typeof(IConvertible).IsAssignableFrom(t)) return Convert.ChangeType(arg, t);
            return t.IsValueType ? Activator.CreateInstance(t) : null;
        }

        internal static void Report(Exception ex, object target, string where)
        {
            string trace = ex.StackTrace ?? "";
            int nl = trace.IndexOf('\n');
            string frame = (nl < 0 ? trace : trace.Substring(0, nl)).Trim();
            // Prints the exception's type, its message, the script and method name, and only the
            // first stack frame; Unity logs the whole exception with its full stack trace.
            Host.Print("error", ex.GetType().Name + ": " + ex.Message + " [" + target.GetType().Name + "." + where + "] " + frame);
        }
    }
}
