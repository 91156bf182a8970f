// Stand-in for UnityEngine: MonoBehaviour (message calls by name, Invoke, coroutines) and yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        // The most derived method of that name, preferring one that takes the argument (if any) over one that doesn't.
        internal static MethodInfo FindMethod(Type type, string name, bool withArg = false)
        {
            string key = type.FullName + ":" + name + withArg;
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length <= 1 && !mi.IsGenericMethodDefinition && (found == null || mi.GetParameters().Length == (withArg ? 1 : 0)))
                        found = mi;
            methods[key] = found;
            return found;
        }

        // Runs a method by name (with 0 or 1 argument); an exception is logged. False when there is no such method.
        internal bool Call(string name, object arg = null, bool withArg = false)
        {
            MethodInfo mi = FindMethod(GetType(), name, arg != null);
            if (mi == null) return false;
            ParameterInfo[] ps = mi.GetParameters();
            object[] args = new object[0];
            if (ps.Length == 1)
            {
                Type pt = ps[0].ParameterType;
                args = new[] { arg == null && pt.IsValueType ? Activator.CreateInstance(pt) : arg };
            }
            try
            {
                object r = mi.Invoke(this, args);
                if (r is IEnumerator && !withArg && name == "Start") StartCoroutine((IEnumerator)r);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (ArgumentException e) { Debug.LogException(e); }
            return true;
        }

        internal void Activate()
        {
            if (!awoken) { awoken = true; Call("Awake"); }
            if (enabled && !destroyed && go.activeInHierarchy) Call("OnEnable");
        }

        internal override void Teardown(bool disabledAlready = false)
        {
            if (!disabledAlready && enabled && awoken && go.activeInHierarchy) Call("OnDisable");
            StopAllCoroutines();
            CancelInvoke();
            if (awoken) Call("OnDestroy");
            EngineHost.behaviours.Remove(this);
        }

        public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, 0f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            EngineHost.invokes.Add(new EngineHost.Invocation { owner = this, method = methodName, at = Time.time + time, rate = repeatRate });
        }
        public void CancelInvoke() { EngineHost.invokes.RemoveAll(i => i.owner == (object)this); }
        public void CancelInvoke(string methodName) { EngineHost.invokes.RemoveAll(i => i.owner == (object)this && i.method == methodName); }
        public bool IsInvoking() { return EngineHost.invokes.Exists(i => i.owner == (object)this); }
        public bool IsInvoking(string methodName) { return EngineHost.invokes.Exists(i => i.owner == (object)this && i.method == methodName); }

        public Coroutine StartCoroutine(IEnumerator routine) { return Begin(routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo mi = FindMethod(GetType(), methodName);
            if (mi == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            object[] args = mi.GetParameters().Length == 1 ? new[] { value } : new object[0];
            IEnumerator e;
            try { e = mi.Invoke(this, args) as IEnumerator; }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); return null; }
            return Begin(e, methodName);
        }
        Coroutine Begin(IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = this, method = methodName, root = routine };
            c.stack.Push(routine);
            EngineHost.routines.Add(c);
            c.Step();
            return c;
        }
        public void StopCoroutine(string methodName) { Stop(c => c.method == methodName); }
        public void StopCoroutine(IEnumerator routine) { Stop(c => c.root == routine); }
        public void StopCoroutine(Coroutine routine) { Stop(c => c == routine); }
        public void StopAllCoroutines() { Stop(c => true); }
        void Stop(Predicate<Coroutine> which)
        {
            foreach (Coroutine c in EngineHost.routines.ToArray())
                if (c.owner == (object)this && which(c)) { c.done = true; EngineHost.routines.Remove(c); }
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string method;
        internal IEnumerator root;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal float resumeAt;
        internal int steppedFrame = -1;
        internal bool done;

        internal bool Ready()
        {
            if (wait is WaitForSeconds) return Time.time >= resumeAt;
            if (wait is Coroutine) return ((Coroutine)wait).done;
            if (wait is AsyncOperation) return ((AsyncOperation)wait).isDone;
            if (wait is WWW) return ((WWW)wait).isDone;
            return true;
        }

        internal void Step()
        {
            steppedFrame = Time.frameCount;
            while (!done)
            {
                IEnumerator e = stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); more = false; stack.Clear(); }
                if (!more)
                {
                    if (stack.Count > 0) stack.Pop();
                    if (stack.Count == 0) { done = true; EngineHost.routines.Remove(this); }
                    continue;
                }
                wait = e.Current;
                if (wait is IEnumerator) { stack.Push((IEnumerator)wait); continue; }
                if (wait is WaitForSeconds) resumeAt = Time.time + ((WaitForSeconds)wait).seconds;
                return;
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3; }
    }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        /// <summary>
        /// Both constructors ignore their arguments and store nothing. Unity's attribute keeps the
        /// menu path and order for the editor's Add Component menu.
        /// </summary>
        public AddComponentMenu(string menuName) { }
        public AddComponentMenu(string menuName, int order) { }
    }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }
}
