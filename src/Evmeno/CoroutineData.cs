using System.Collections;
using UnityEngine;

namespace Evmeno
{
    /// <summary>
    /// Keeps track of one coroutine run on Coroutine_C's runner. A default value is ready to use,
    /// so a field of this type needs no setting up.
    /// </summary>
    public struct CoroutineData
    {
        /// <summary>
        /// Wraps the routine so the data can tell when it has run to its end.
        /// </summary>
        private class CoroutineRun : IEnumerator
        {
            private readonly IEnumerator routine;
            public MonoBehaviour runner;
            public Coroutine coroutine;
            public bool isDone;

            public CoroutineRun(IEnumerator _routine) { routine = _routine; }

            public object Current => routine.Current;

            public bool MoveNext()
            {
                if (isDone) return false;
                if (routine.MoveNext()) return true;
                isDone = true;
                return false;
            }

            public void Reset() => routine.Reset();
        }

        private CoroutineRun run;

        /// <summary>
        /// True while the last started routine is still running (not finished, stopped, or gone
        /// with its runner).
        /// </summary>
        public bool IsActivate => run != null && run.isDone == false && run.runner != null;

        /// <summary>
        /// None starts it beside any earlier one, StopAndStart stops the earlier one first, and
        /// StartWhenStop starts it only when none is running.
        /// </summary>
        public void StartCoroutine_Func(IEnumerator _routine, CoroutineStartType _startType = CoroutineStartType.None)
        {
            if (_startType == CoroutineStartType.StartWhenStop && IsActivate) return;
            if (_startType == CoroutineStartType.StopAndStart) StopCoroutine_Func();

            CoroutineRun newRun = new CoroutineRun(_routine);
            run = newRun;
            newRun.runner = Coroutine_C.GetRunner;
            newRun.coroutine = newRun.runner.StartCoroutine(newRun);
        }

        public void StopCoroutine_Func()
        {
            if (run == null) return;
            CoroutineRun oldRun = run;
            run = null;
            oldRun.isDone = true;
            if (oldRun.runner != null && oldRun.coroutine != null) oldRun.runner.StopCoroutine(oldRun.coroutine);
        }
    }
}
