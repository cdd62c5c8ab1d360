// Stand-in for the Unity engine (not Unity's code): calling script messages by name through
// reflection, coroutines and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

        /// The message method: private ones too, the most-derived declaration wins; with or without its parameter.
        internal static MethodInfo Find(Type type, string name)
        {
            lock (cache)
            {
                if (cache.TryGetValue((type, name), out MethodInfo found)) return found;
                for (Type t = type; t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                {
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
                        .OrderBy(m => m.GetParameters().Length).FirstOrDefault();
                    if (found != null) break;
                }
                // A type that has no such method is cached as null too, so later sends to it skip
                // the reflection walk.
                cache[(type, name)] = found;
                return found;
            }
        }

        /// Calls the message on one object; true if it has the method. A message that returns an
        /// IEnumerator runs as a coroutine, as Start may.
        internal static bool Send(Object target, string name, object arg, bool hasArg)
        {
            MethodInfo m = Find(target.GetType(), name);
            if (m == null) return false;
            ParameterInfo[] ps = m.GetParameters();
            object[] args = null;
            if (ps.Length == 1)
            {
                object a = hasArg ? arg : null;
                if (a != null && !ps[0].ParameterType.IsInstanceOfType(a))
                {
                    try { a = Convert.ChangeType(a, ps[0].ParameterType); }
                    catch (Exception) { Debug.LogError("Failed to call function " + name + " of class " + target.GetType().Name + ": wrong argument type"); return true; }
                }
                if (a == null && ps[0].ParameterType.IsValueType) a = Activator.CreateInstance(ps[0].ParameterType);
                args = new[] { a };
            }
            try
            {
                object result = m.Invoke(target, args);
                if (result is IEnumerator routine && target is MonoBehaviour mb && !mb.destroyed && mb.gameObject.activeInHierarchy)
                    mb.StartCoroutine(routine, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }

        internal static bool Send(Object target, string name, object arg) { return Send(target, name, arg, true); }

        /// Calls a message of two parameters (OnRenderImage); true if the object has it.
        internal static bool SendTwo(Object target, string name, object first, object second)
        {
            MethodInfo m;
            lock (cache)
            {
                // Two-parameter lookups share the cache under the name with "/2" appended, so they
                // never clash with the entry Find keeps for the same name.
                if (!cache.TryGetValue((target.GetType(), name + "/2"), out m))
                {
                    for (Type t = target.GetType(); m == null && t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                        m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                            .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == 2 && !x.IsGenericMethodDefinition);
                    cache[(target.GetType(), name + "/2")] = m;
                }
            }
            if (m == null) return false;
            try { m.Invoke(target, new[] { first, second }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return true;
        }

        /// SendMessage to every script of a GameObject, enabled or not.
        internal static bool SendToObject(GameObject go, string name, object arg)
        {
            bool any = false;
            foreach (Component c in go.components.ToList())
                if (c is MonoBehaviour && !c.destroyed) any |= Send(c, name, arg, arg != null);
            return any;
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { Frame, Time, Fixed, EndOfFrame, Other, Done }

        readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal readonly string methodName;
        internal Wait wait;
        float resumeAt;
        Coroutine waitingFor;
        Func<bool> until;
        int startedFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner;
            this.methodName = methodName;
            stack.Push(routine);
        }

        internal bool Done { get { return wait == Wait.Done; } }

        internal bool Runs(IEnumerator routine) { return stack.Contains(routine); }

        internal void Stop()
        {
            wait = Wait.Done;
            stack.Clear();
            owner.coroutines.Remove(this);
        }

        /// True when the coroutine should resume in the given phase of this frame.
        internal bool Ready(Wait phase)
        {
            switch (wait)
            {
                case Wait.Frame: return phase == Wait.Frame && startedFrame < Time.frameCount;
                case Wait.Time: return phase == Wait.Frame && Time.time >= resumeAt;
                case Wait.Fixed: return phase == Wait.Fixed;
                case Wait.EndOfFrame: return phase == Wait.EndOfFrame;
                case Wait.Other:
                    return phase == Wait.Frame && (waitingFor != null ? waitingFor.Done : until == null || until());
                default: return false;
            }
        }

        /// Runs the coroutine to its next yield.
        internal void Advance()
        {
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Stop(); return; }
                // A routine that stops its own coroutine while it runs has already been cleared by
                // Stop, so nothing more of it is read.
                if (wait == Wait.Done) return;
                if (!more) { stack.Pop(); continue; }
                object y = top.Current;
                startedFrame = Time.frameCount;
                waitingFor = null;
                until = null;
                switch (y)
                {
                    case IEnumerator nested: stack.Push(nested); continue;
                    case WaitForSeconds w: wait = Wait.Time; resumeAt = Time.time + w.seconds; return;
                    case WaitForFixedUpdate _: wait = Wait.Fixed; return;
                    case WaitForEndOfFrame _: wait = Wait.EndOfFrame; return;
                    // Yielding a coroutine that has already finished lets this one go on at once,
                    // in the same step.
                    case Coroutine c: wait = Wait.Other; waitingFor = c; if (c.Done) { continue; } return;
                    case IAsyncWait a: wait = Wait.Other; until = () => a.isDone; return;
                    default: wait = Wait.Frame; return;
                }
            }
            wait = Wait.Done;
            owner.coroutines.Remove(this);
        }
    }

    /// Something a coroutine can wait on until it is done (a WWW download, an async operation).
    internal interface IAsyncWait { bool isDone { get; } }
}
