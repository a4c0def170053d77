/*
 * Builds a rotation return from two delegates that are called on every read.
 */
using System;
using UnityEngine;

namespace SeltaVel.Core.Returns.Rotation
{
    public class RotationReturnLambda : RotationReturnAbstract
    {
        private readonly Func<Quaternion> _fnRot;
        private readonly Func<bool> _fnValid;

        public RotationReturnLambda(Func<Quaternion> fnRot, Func<bool> fnValid)
        {
            _fnRot = fnRot;
            _fnValid = fnValid;
        }

        /// <summary>
        /// Both delegates are required, since no constructor supplies a default validity.
        /// </summary>
        public override bool Valid => _fnValid();

        public override Quaternion Rotation => Valid ? _fnRot() : Quaternion.identity;
    }
}
