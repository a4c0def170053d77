/*
 * Reads the position of a threaded game object through SafePosition, valid while the object is
 * held and reports that it exists.
 */
using SeltaVel.Core.UniverseRepresentation;
using UnityEngine;

namespace SeltaVel.Core.Returns.Positions
{
    public class PositionReturnThreadedGameObject : PositionReturnAbstract
    {
        private IThreadedGameObject _t;

        public PositionReturnThreadedGameObject(IThreadedGameObject transform)
        {
            _t = transform;
        }

        public override bool Valid => _t != null && _t.Exists;

        public override void CleanUp()
        {
            _t = null;
        }

        /// <summary>
        /// Existence is rechecked on every read, and Vector3.zero is returned when it fails.
        /// </summary>
        public override Vector3 Position => Valid ? _t.SafePosition : Vector3.zero;
    }
}
