/*
 * Holds one spawn placement: a position, a rotation, the SpawnDelgate that produced it, and up to
 * three named float arguments. Each argument comes with a minimum, a maximum, a step and a flag
 * saying whether it is used.
 */
using SeltaVel.Core.CSharp;
using SeltaVel.Core.Help;
using UnityEngine;

namespace SeltaVel.Core.Geometry.SpawnFormations
{
    public class SpawnDelegateReturn
    {
        public Vector3 Position { get; set; }
        public Quaternion Rotation { get; set; }
        /// <summary>
        /// Each builder in SpawnOffsetDelegates sets this to its own SpawnDelgate value.
        /// </summary>
        public SpawnDelgate eDelegate { get; set; }

        /// <summary>
        /// The flags default to false. None of the builders shown sets Rotation, which keeps the
        /// all-zero default struct rather than Quaternion.identity.
        /// </summary>
        public bool FirstArgUsed { get; set; }
        public string FirstArgName { get; set; }
        public float FirstArg { get; set; }
        public float FirstArgMin { get; set; }
        public float FirstArgMax { get; set; }
        public float FirstArgDelta { get; set; }

        public bool SecondArgUsed { get; set; }
        public string SecondArgName { get; set; }
        public float SecondArg { get; set; }
        public float SecondArgMin { get; set; }
        public float SecondArgMax { get; set; }
        public float SecondArgDelta { get; set; }

        public bool ThirdArgUsed { get; set; }
        public string ThirdArgName { get; set; }
        public float ThirdArg { get; set; }
        public float ThirdArgMin { get; set; }
        public float ThirdArgMax { get; set; }
        public float ThirdArgDelta { get; set; }
    }
}
