// Stand-in for the Unity engine (UnityEngine): coroutines, yield instructions and Invoke timers.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal readonly List<IEnumerator> m_Stack = new List<IEnumerator>();
        internal bool m_Done;
        internal Coroutines.Wait m_Wait;
        internal double m_Until;
        internal int m_Frame;
        internal Coroutine m_WaitFor;
        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        double m_Until = -1;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting
        {
            get
            {
                if (m_Until < 0) m_Until = Time.s_UnscaledTime + waitTime;
                if (Time.s_UnscaledTime < m_Until - 1e-9) return true;
                m_Until = -1;
                return false;
            }
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    internal static class Coroutines
    {
        internal enum Wait { Frame, Seconds, EndOfFrame, FixedUpdate, Coroutine }
        internal static readonly List<Coroutine> s_All = new List<Coroutine>();
        static int s_FixedStep;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
            if (!owner || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{(owner ? owner.name : "null")}' is inactive!");
                return null;
            }
            var c = new Coroutine { m_Owner = owner };
            c.m_Stack.Add(routine);
            s_All.Add(c);
            Run(c);
            return c;
        }

        internal static void Stop(Coroutine c) { c.m_Done = true; }
        internal static void StopOwner(MonoBehaviour mb) { foreach (var c in s_All) if (ReferenceEquals(c.m_Owner, mb)) c.m_Done = true; }

        static void Run(Coroutine c)
        {
            while (!c.m_Done)
            {
                if (!c.m_Owner) { c.m_Done = true; break; }
                IEnumerator top = c.m_Stack[c.m_Stack.Count - 1];
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); c.m_Done = true; break; }
                if (c.m_Done) return;
                if (!more)
                {
                    c.m_Stack.RemoveAt(c.m_Stack.Count - 1);
                    if (c.m_Stack.Count == 0) { Finish(c); return; }
                    continue;
                }
                object y = top.Current;
                c.m_Frame = Time.frameCount;
                switch (y)
                {
                    case WaitForSeconds w: c.m_Wait = Wait.Seconds; c.m_Until = Time.s_Time + w.m_Seconds; return;
                    case WaitForEndOfFrame _: c.m_Wait = Wait.EndOfFrame; return;
                    case WaitForFixedUpdate _: c.m_Wait = Wait.FixedUpdate; c.m_Frame = s_FixedStep; return;
                    case Coroutine other:
                        if (other.m_Done) continue;
                        c.m_Wait = Wait.Coroutine; c.m_WaitFor = other; return;
                    case IEnumerator nested:
                        c.m_Stack.Add(nested); continue;
                    default: c.m_Wait = Wait.Frame; return;
                }
            }
        }

        static void Finish(Coroutine c)
        {
            c.m_Done = true;
            foreach (var w in s_All.ToArray())
                if (!w.m_Done && w.m_Wait == Wait.Coroutine && w.m_WaitFor == c) { w.m_WaitFor = null; w.m_Wait = Wait.Frame; Run(w); }
        }

        // Resumes the coroutines whose wait ends in this phase of the frame.
        internal static void Resume(Wait phase)
        {
            int frame = Time.frameCount;
            if (phase == Wait.FixedUpdate) s_FixedStep++;
            foreach (var c in s_All.ToArray())
            {
                if (c.m_Done) continue;
                bool ready;
                switch (c.m_Wait)
                {
                    case Wait.Frame: ready = phase == Wait.Frame && frame > c.m_Frame; break;
                    case Wait.Seconds: ready = phase == Wait.Frame && frame > c.m_Frame && Time.s_Time >= c.m_Until - 1e-9; break;
                    case Wait.Coroutine: ready = phase == Wait.Frame && (c.m_WaitFor == null || c.m_WaitFor.m_Done); break;
                    case Wait.EndOfFrame: ready = phase == Wait.EndOfFrame; break;
                    default: ready = phase == Wait.FixedUpdate && s_FixedStep > c.m_Frame; break;
                }
                if (ready) Run(c);
            }
            s_All.RemoveAll(c => c.m_Done);
        }
    }

    internal static class Invokes
    {
        sealed class Timer { public MonoBehaviour Owner; public string Method; public double Next; public float Rate; public bool Done; }
        static readonly List<Timer> s_All = new List<Timer>();

        internal static void Add(MonoBehaviour owner, string method, float time, float rate)
        {
            s_All.Add(new Timer { Owner = owner, Method = method, Next = Time.s_Time + Math.Max(0f, time), Rate = rate });
        }
        internal static void Cancel(MonoBehaviour owner, string method)
        {
            foreach (var t in s_All) if (ReferenceEquals(t.Owner, owner) && (method == null || t.Method == method)) t.Done = true;
        }
        internal static void Clear() => s_All.Clear();

        internal static void Step()
        {
            foreach (var t in s_All.ToArray())
            {
                if (t.Done) continue;
                if (!t.Owner) { t.Done = true; continue; }
                if (Time.s_Time < t.Next - 1e-9) continue;
                // A rate of zero or below becomes 0.0001 seconds in this stub; Unity's
                // InvokeRepeating throws instead when the rate is not above 0.00001.
                t.Next += Math.Max(t.Rate, 1e-4f);
                if (EngineLoop.FindMethod(t.Owner.GetType(), t.Method, 0) == null)
                {
                    Debug.LogError($"Trying to Invoke method: {t.Owner.GetType().Name}.{t.Method} couldn't be called.");
                    t.Done = true;
                    continue;
                }
                EngineLoop.Call(t.Owner, t.Method);
            }
            s_All.RemoveAll(t => t.Done);
        }
    }
}
