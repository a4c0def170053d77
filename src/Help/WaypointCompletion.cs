using UnityEngine;
using Vector3d = SeltaVel.Core.Types.Vector3d;

namespace SeltaVel.Core.Help
{
    public static class WaypointCompletion
    {
        /// <summary>
        /// Double-precision overload; converts to single precision and defers to the Vector3
        /// version.
        /// </summary>
        public static bool AssessWaypointReached(Vector3d ourPosition, Vector3d lastNodePosition, Vector3d nextNodePosition, float closenessCheck = 15f, bool allowDownPathProjection = true)
        {
            return AssessWaypointReached(ourPosition.ToSingle(), lastNodePosition.ToSingle(), nextNodePosition.ToSingle(), closenessCheck, allowDownPathProjection);
        }

        /// <summary>
        /// True when the vehicle is within closenessCheck of the next node horizontally, or, if
        /// projection is allowed, has passed it along the line from the last node.
        /// </summary>
        public static bool AssessWaypointReached(Vector3 ourPosition, Vector3 lastNodePosition, Vector3 nextNodePosition, float closenessCheck = 15f,bool allowDownPathProjection = true)
        {
            var originMinusPos = nextNodePosition - ourPosition;
            // Height is ignored so a node above or below still counts as reached.
            originMinusPos.y = 0f;

            var dist = originMinusPos.magnitude;

            if (allowDownPathProjection)
            {
                var waypointLine = nextNodePosition - lastNodePosition;
                var lastNodeToVeh = ourPosition - lastNodePosition;

                // A projection past the next node, in the line's direction, means the vehicle is beyond it.
                // Example: nodes 100 apart, vehicle 120 along the line returns true even if far to
                // the side.
                if (Vector3.Dot(lastNodeToVeh, waypointLine) > waypointLine.sqrMagnitude)
                {
                    return true;
                }
            }

            return dist < closenessCheck;
        }
    }
}
