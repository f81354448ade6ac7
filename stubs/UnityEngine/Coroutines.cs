// Stand-in for Unity's coroutines, yield instructions and Invoke timers, driven by Engine.Step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Base of what a coroutine can wait on. Stand-ins (e.g. a tween's WaitForCompletion) override KeepWaiting.</summary>
    public class YieldInstruction
    {
        internal virtual bool KeepWaiting => false;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal IEnumerator Root;
        internal string MethodName;
        internal bool done;
        // what it waits on
        internal int wakeFrame;
        internal float wakeTime;
        internal bool endOfFrame;
        internal object waitOn;
        internal override bool KeepWaiting => !done;
    }

    internal static class Coroutines
    {
        static readonly List<Coroutine> running = new List<Coroutine>();

        internal static void Clear() => running.Clear();

        /// <summary>Runs the routine at once up to its first yield, as Unity does.</summary>
        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{owner.name}' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, Root = routine, MethodName = method };
            c.stack.Push(routine);
            running.Add(c);
            Advance(c);
            return c;
        }

        internal static void Stop(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in running.Where(c => c.owner == (object)owner && which(c)).ToList())
            {
                c.done = true;
                running.Remove(c);
            }
        }

        /// <summary>A nested IEnumerator runs at once; one that ends without waiting resumes its caller the next
        /// frame (as a finished Coroutine does in Unity), one that waited resumes it at once.</summary>
        static void Advance(Coroutine c)
        {
            c.wakeFrame = 0; c.wakeTime = 0; c.endOfFrame = false; c.waitOn = null;
            var pushedNow = new HashSet<IEnumerator>();
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    more = false;
                    c.stack.Clear();
                }
                if (c.done) return;
                if (!more)
                {
                    if (c.stack.Count > 0) c.stack.Pop();
                    if (c.stack.Count == 0) { c.done = true; running.Remove(c); return; }
                    if (pushedNow.Contains(top)) { c.wakeFrame = Time.frameCount + 1; return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); pushedNow.Add(nested); continue; }
                if (y is WaitForSeconds ws) c.wakeTime = Time.time + ws.seconds;
                else if (y is WaitForEndOfFrame) c.endOfFrame = true;
                else if (y is YieldInstruction) c.waitOn = y;
                else c.wakeFrame = Time.frameCount + 1;   // null, numbers, anything else: next frame
                return;
            }
        }

        /// <summary>Resumes what is due: the main pass after Update, or the end-of-frame pass.</summary>
        internal static void Tick(bool endOfFramePass)
        {
            foreach (Coroutine c in running.ToList())
            {
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; running.Remove(c); continue; }
                bool due = endOfFramePass ? c.endOfFrame
                    : !c.endOfFrame && Time.frameCount >= c.wakeFrame && Time.time >= c.wakeTime - 1e-4f
                      && !(c.waitOn is YieldInstruction yi && yi.KeepWaiting);
                if (due) Advance(c);
            }
        }
    }

    internal static class Invokes
    {
        class Entry { public MonoBehaviour owner; public string method; public float time, rate; }
        static readonly List<Entry> entries = new List<Entry>();

        internal static void Clear() => entries.Clear();
        internal static void Add(MonoBehaviour mb, string method, float delay, float rate) =>
            entries.Add(new Entry { owner = mb, method = method, time = Time.time + delay, rate = rate });
        internal static void Cancel(MonoBehaviour mb, string method) =>
            entries.RemoveAll(e => e.owner == (object)mb && (method == null || e.method == method));
        internal static bool IsInvoking(MonoBehaviour mb, string method) =>
            entries.Any(e => e.owner == (object)mb && e.method == method);

        internal static void Tick()
        {
            foreach (Entry e in entries.ToList())
            {
                if (!entries.Contains(e) || e.time > Time.time + 1e-4f) continue;
                if (e.owner.destroyed) { entries.Remove(e); continue; }
                if (e.rate > 0) e.time += e.rate; else entries.Remove(e);
                // A method name the behaviour lacks is skipped here without any message, whereas
                // Unity logs an error that the method couldn't be called.
                Engine.Call(e.owner, e.method);
            }
        }
    }
}
