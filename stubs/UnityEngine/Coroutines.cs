// Stand-in for the Unity engine (UnityEngine): coroutines and the things they yield.
using System;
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

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return !predicate(); } }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return predicate(); } }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        /// <summary>
        /// Progress only ever reads 0 or 1 here, and allowSceneActivation changes nothing. In
        /// Unity, progress rises through in-between values, and while allowSceneActivation is false
        /// a scene load stays at 0.9 and never reports done.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }
        public bool allowSceneActivation { get; set; } = true;
    }

    /// <summary>A running coroutine: a stack of iterators (nested ones on top) and what it waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingFor;
        internal float resumeTime;
        internal int lastFrame;
        internal bool done;

        internal bool Ready(bool endOfFrame)
        {
            object w = waitingFor;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || lastFrame == Time.frameCount) return false;
            if (w is WaitForSeconds) return Time.time >= resumeTime - 1e-4f;
            if (w is Coroutine) return ((Coroutine)w).done;
            if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
            if (w is CustomYieldInstruction) return !((CustomYieldInstruction)w).keepWaiting;
            return true;
        }

        /// <summary>Runs until the next yield that has to wait; nested iterators run at once.</summary>
        internal void Step()
        {
            lastFrame = Time.frameCount;
            waitingFor = null;
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); stack.Clear(); break; }
                if (!moved) { stack.Pop(); continue; }
                object current = top.Current;
                if (current is IEnumerator && !(current is CustomYieldInstruction)) { stack.Push((IEnumerator)current); continue; }
                if (current is Coroutine && ((Coroutine)current).done) continue;
                if (current is AsyncOperation && ((AsyncOperation)current).isDone) continue;
                if (current is CustomYieldInstruction && !((CustomYieldInstruction)current).keepWaiting) continue;
                waitingFor = current;
                if (current is WaitForSeconds) resumeTime = Time.time + ((WaitForSeconds)current).seconds;
                return;
            }
            done = true;
        }
    }
}
