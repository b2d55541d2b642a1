using System;
using System.Collections;
using UnityEngine;

namespace Evmeno
{
    /// <summary>
    /// Runs coroutines for code that has no MonoBehaviour of its own, on a runner object the
    /// framework makes on first use (and again if the old one was destroyed).
    /// </summary>
    public static class Coroutine_C
    {
        private class CoroutineRunner_Script : MonoBehaviour { }

        private static CoroutineRunner_Script runner;

        internal static MonoBehaviour GetRunner
        {
            get
            {
                if (runner == null)
                {
                    GameObject obj = new GameObject(nameof(Coroutine_C));
                    UnityEngine.Object.DontDestroyOnLoad(obj);
                    runner = obj.AddComponent<CoroutineRunner_Script>();
                }
                return runner;
            }
        }

        public static Coroutine StartCoroutine_Func(IEnumerator _routine) => GetRunner.StartCoroutine(_routine);

        /// <summary>
        /// Calls the delegate after the delay. It always goes through the coroutine, so even a zero
        /// delay calls it on a later frame, not at once.
        /// </summary>
        public static void Invoke_Func(Action _del, float _delay) => StartCoroutine_Func(Invoke_Cor(_del, _delay));

        static IEnumerator Invoke_Cor(Action _del, float _delay)
        {
            yield return GetWaitForSeconds_Cor(_delay);
            _del();
        }

        /// <summary>
        /// Waits the seconds in scaled game time, or in real time when _isScaledTime is false.
        /// </summary>
        public static IEnumerator GetWaitForSeconds_Cor(float _sec, bool _isScaledTime = true)
        {
            if (_isScaledTime) yield return new WaitForSeconds(_sec);
            else yield return new WaitForSecondsRealtime(_sec);
        }
    }
}
