// Stand-in for Unity's coroutines: Coroutine, WaitForSeconds, WaitForEndOfFrame and the scheduler that resumes them.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal StandIn.Wait wait;
        internal int waitFrame;
        internal double resumeAt;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame
    {
    }
}

namespace StandIn
{
    internal enum Wait
    {
        NextFrame,
        Seconds,
        EndOfFrame
    }

    internal static class Coroutines
    {
        private static readonly List<Coroutine> all = new List<Coroutine>();

        /// <summary>
        /// Seconds are counted as frame count times Player.FrameTime here, not from Time.time,
        /// unlike Unity, which measures WaitForSeconds in scaled game time.
        /// </summary>
        private static double Clock => Time.frameCount * (double)Player.FrameTime;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                throw new ArgumentNullException(nameof(routine));
            }
            if (owner.destroyed || owner.dying || owner.go.dying || !owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(owner, routine);
            owner.routines.Add(co);
            all.Add(co);
            Step(co);
            return co;
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in owner.routines.ToArray())
            {
                Finish(co);
            }
        }

        /// <summary>Resumes those waiting for a later frame (null, WaitForSeconds that ran out).</summary>
        internal static void ResumeFrameWaits()
        {
            foreach (Coroutine co in all.ToArray())
            {
                if (co.done || co.wait == Wait.EndOfFrame || Time.frameCount <= co.waitFrame)
                {
                    continue;
                }
                if (co.wait == Wait.Seconds && Clock + 1e-5 < co.resumeAt)
                {
                    continue;
                }
                Step(co);
            }
        }

        internal static void ResumeEndOfFrame()
        {
            foreach (Coroutine co in all.FindAll(c => c.wait == Wait.EndOfFrame))
            {
                if (!co.done)
                {
                    Step(co);
                }
            }
        }

        internal static void Clear()
        {
            foreach (Coroutine co in all.ToArray())
            {
                Finish(co);
            }
        }

        /// <summary>Runs the routine to its next yield.</summary>
        private static void Step(Coroutine co)
        {
            bool moved;
            try
            {
                moved = co.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                Finish(co);
                return;
            }
            if (co.done)
            {
                return;
            }
            if (!moved)
            {
                Finish(co);
                return;
            }
            co.waitFrame = Time.frameCount;
            switch (co.routine.Current)
            {
                case WaitForSeconds w:
                    co.wait = Wait.Seconds;
                    co.resumeAt = Clock + w.seconds;
                    return;
                case WaitForEndOfFrame _:
                    co.wait = Wait.EndOfFrame;
                    return;
                // Any other yielded value, including a nested Coroutine or an AsyncOperation,
                // resumes on the next frame here. Unity instead waits for the nested coroutine to
                // finish or for the operation to complete.
                default:
                    co.wait = Wait.NextFrame;
                    return;
            }
        }

        private static void Finish(Coroutine co)
        {
            co.done = true;
            all.Remove(co);
            co.owner.routines.Remove(co);
        }
    }
}
