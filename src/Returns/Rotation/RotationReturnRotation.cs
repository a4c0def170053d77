/*
 * Wraps a single rotation delegate and treats it as always valid.
 */
using System;
using UnityEngine;

namespace SeltaVel.Core.Returns.Rotation
{
    public class RotationReturnRotation : RotationReturnAbstract
    {
        private readonly Func<Quaternion> fnQ;
        public RotationReturnRotation(Func<Quaternion> fnQ)
        {
            this.fnQ = fnQ;
        }

        /// <summary>
        /// No validity delegate exists, so every read invokes the rotation delegate.
        /// </summary>
        public override bool Valid => true;
        public override Quaternion Rotation => fnQ.Invoke();
    }
}
