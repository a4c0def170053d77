/*
 * A MonoBehaviour whose static field i points to the first instance to wake. It can start
 * coroutines, run an action after a delay, or start a coroutine and return its controller.
 */
using System;
using SeltaVel.Core.Timing;
using UnityEngine;
using System.Collections;

namespace SeltaVel.Core.Timing.Internal
{
    public class CoroutineRunner : MonoBehaviour
    {
        /// <summary>
        /// This only exists to invoke co routines/run tasks on. Do not add anything to this object
        /// </summary>
        public static CoroutineRunner i;

        public void StartThisCoroutine(IEnumerator coroutineMethod)
        {
            StartCoroutine(coroutineMethod);
        }

        public void InvokeThis(Action actionMethod, float time)
        {
            StartCoroutine(_invoked(actionMethod, time));
        }

        public CoroutineController StartThisCoroutineAndReturnController(IEnumerator coroutineMethod)
        {
            return this.StartCoroutineEx(coroutineMethod);
        }

        private IEnumerator _invoked(Action actionMethod, float time)
        {
            // WaitForSeconds counts scaled game time, so the delay follows Time.timeScale.
            yield return new WaitForSeconds(time);

            actionMethod.Invoke();
        }

        public void Awake()
        {
            // A later instance does not replace an existing one, so i stays with the first.
            if (i == null || i == this)
            {
                i = this;
            }
        }
    }
}
