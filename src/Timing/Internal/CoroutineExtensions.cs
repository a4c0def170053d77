/*
 * Wraps a routine in a CoroutineController, starts it on the given MonoBehaviour and returns the
 * controller. A null routine throws ArgumentNullException before anything starts.
 */
using System;
using System.Collections;
using UnityEngine;

namespace SeltaVel.Core.Timing.Internal
{
    public static class CoroutineExtensions
    {
        public static CoroutineController StartCoroutineEx( this MonoBehaviour monoBehaviour, IEnumerator routine )
        {
            if ( routine == null )
                throw new ArgumentNullException( "routine" );

            CoroutineController controller = new CoroutineController(routine);

            controller.StartCoroutine(monoBehaviour);

            return controller;
        }
    }

}
