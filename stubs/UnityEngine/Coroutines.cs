// Stand-in for Unity's coroutine scheduler and yield instructions: a coroutine runs to its first
// yield inside StartCoroutine, then resumes each frame after Update (null, WaitForSeconds in scaled
// time, a nested IEnumerator or Coroutine, an AsyncOperation until done) or at the end of the frame
// (WaitForEndOfFrame). It stops when its MonoBehaviour is destroyed or its object deactivated.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForEndOfFrame : YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        internal volatile bool done;

        public bool isDone
        {
            get { return done; }
        }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public void Reset()
        {
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        static readonly List<Coroutine> running = new List<Coroutine>();
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        MonoBehaviour owner;
        object waitingOn;
        float resumeAt;
        int steppedFrame;
        internal bool done;
        internal bool survivesInactive;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine();
            c.owner = owner;
            c.stack.Push(routine);
            running.Add(c);
            c.Step();
            return c;
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in running)
            {
                if (c.owner == (object)owner && !c.survivesInactive)
                {
                    c.done = true;
                }
            }
        }

        void Step()
        {
            steppedFrame = Time.frameCount;
            waitingOn = null;
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.Log(e);
                    done = true;
                    return;
                }
                if (!more)
                {
                    stack.Pop();
                    done = stack.Count == 0;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator)
                {
                    stack.Push((IEnumerator)y);
                    continue;
                }
                waitingOn = y;
                if (y is WaitForSeconds)
                {
                    resumeAt = Time.time + ((WaitForSeconds)y).seconds;
                }
                return;
            }
        }

        bool Ready(bool endOfFrame)
        {
            if (done)
            {
                return false;
            }
            if (owner.destroyed || (!survivesInactive && !owner.gameObject.activeInHierarchy))
            {
                done = true;
                return false;
            }
            if (waitingOn is WaitForEndOfFrame)
            {
                return endOfFrame;
            }
            if (endOfFrame || steppedFrame == Time.frameCount)
            {
                return false;
            }
            if (waitingOn is WaitForSeconds)
            {
                return Time.time >= resumeAt;
            }
            if (waitingOn is Coroutine)
            {
                return ((Coroutine)waitingOn).done;
            }
            if (waitingOn is AsyncOperation)
            {
                return ((AsyncOperation)waitingOn).isDone;
            }
            return true;
        }

        internal static void RunAll(bool endOfFrame)
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (c.Ready(endOfFrame))
                {
                    c.Step();
                }
            }
            running.RemoveAll(c => c.done);
        }
    }
}
