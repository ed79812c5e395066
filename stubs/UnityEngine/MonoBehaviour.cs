// Stand-in for Unity's Behaviour and MonoBehaviour, with coroutines, Invoke and the yield
// instructions (WaitForSeconds, WaitUntil, Coroutine, AsyncOperation).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Behaviour : Component
    {
        bool enabled_ = true;
        public bool enabled
        {
            get => enabled_;
            set
            {
                if (value == enabled_) return;
                enabled_ = value;
                if (this is MonoBehaviour mb && mb.awoken && gameObject.Live)
                    Engine.Send(mb, value ? "OnEnable" : "OnDisable");
            }
        }
        public bool isActiveAndEnabled => enabled_ && gameObject.Live;
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitUntil
    {
        internal Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done, stopped;
        internal int yieldFrame;
        internal double resumeAt;
        internal object waitingOn;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal List<Coroutine> routines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // Starts with no check that the GameObject is active; Unity refuses to start a
            // coroutine on an inactive GameObject and logs an error.
            var c = new Coroutine { owner = this };
            c.stack.Push(routine);
            routines.Add(c);
            Engine.coroutines.Add(c);
            Engine.Advance(c);
            return c;
        }

        public Coroutine StartCoroutine(string methodName) =>
            StartCoroutine((IEnumerator)Engine.Method(GetType(), methodName).Invoke(this, null));

        /// <summary>A coroutine that waits on a stopped one stays waiting, and a null routine
        /// throws, as in Unity.</summary>
        public void StopCoroutine(Coroutine routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!routine.done) routine.done = routine.stopped = true;
        }

        /// <summary>Stops the coroutines running now; those started after the call keep running.</summary>
        public void StopAllCoroutines()
        {
            foreach (Coroutine c in routines) StopCoroutine(c);
            routines.Clear();
        }

        public void Invoke(string methodName, float time) =>
            Engine.invokes.Add((this, methodName, Engine.time + time));
    }
}
