// Stand-in for the engine's coroutines: a routine runs at once up to its first yield, then resumes
// after Update, never in the frame it yielded; null or any plain value waits a frame, WaitForSeconds
// waits scaled time, a Coroutine waits for it to end, WWW and AsyncOperation are already done when
// yielded.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string method;
        internal bool done, stopped;
        internal object wait;
        internal float resumeAt;
        internal int frame;
        internal Coroutine() { }
    }

    internal static class Coroutines
    {
        static readonly List<Coroutine> running = new List<Coroutine>();

        internal static void Clear() { running.Clear(); }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine, method = method };
            running.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (System.Exception e) { Debug.LogException(e); more = false; }
            if (!more) { co.done = true; running.Remove(co); return; }
            co.wait = co.routine.Current;
            co.frame = Time.frameCount;
            if (co.wait is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
        }

        static bool Ready(Coroutine co)
        {
            if (co.frame == Time.frameCount && !(co.wait is Coroutine)) return false;
            switch (co.wait)
            {
                case WaitForSeconds _: return Time.time >= co.resumeAt;
                case Coroutine inner: return inner.done || inner.stopped;
                default: return true;
            }
        }

        internal static void Tick()
        {
            foreach (var co in running.ToArray())
            {
                if (co.stopped || co.owner.destroyed) { co.stopped = true; running.Remove(co); continue; }
                if (!co.done && running.Contains(co) && Ready(co)) Step(co);
            }
        }

        internal static void Stop(MonoBehaviour owner, string method)
        {
            foreach (var co in running.ToArray()) if (co.owner == owner && co.method == method) { co.stopped = true; running.Remove(co); }
        }
        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (var co in running.ToArray()) if (co.owner == owner) { co.stopped = true; running.Remove(co); }
        }
    }
}
