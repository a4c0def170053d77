/*
 * Turns local positions into world positions for a fixed parent position and rotation. The
 * constructor rotates the three unit axes once and stores them, with the position, as floats. Each
 * query then uses only multiply-adds: position + x·right + y·up + z·forward, which equals position
 * plus rotation times the local point. GetAltitude computes only the world y.
 */
using UnityEngine;

namespace SeltaVel.Core.Geometry
{
    public struct PositionGlobaliser
    {
        readonly float _pX;
        readonly float _pY;
        readonly float _pZ;

        readonly float _rightX;
        readonly float _rightY;
        readonly float _rightZ;

        readonly float _upX;
        readonly float _upY;
        readonly float _upZ;

        readonly float _forwardX;
        readonly float _forwardY;
        readonly float _forwardZ;

        public PositionGlobaliser(Vector3 parentPosition, Quaternion parentRotation)
        {
            _pX = parentPosition.x;
            _pY = parentPosition.y;
            _pZ = parentPosition.z;

            // The rotated axes are the columns of the rotation. For example, 90° about y gives
            // right (0,0,-1) and forward (1,0,0), so local (1,0,2) at the origin maps to (2,0,-1).
            Vector3 right = parentRotation * Vector3.right;
            Vector3 upp = parentRotation * Vector3.up;
            Vector3 forward = parentRotation * Vector3.forward;

            _rightX = right.x;
            _rightY = right.y;
            _rightZ = right.z;

            _upX = upp.x;
            _upY = upp.y;
            _upZ = upp.z;

            _forwardX = forward.x;
            _forwardY = forward.y;
            _forwardZ = forward.z;
        }

        public Vector3 GetGlobalPosition(Vector3 localPosition)
        {
            float x = localPosition.x;
            float y = localPosition.y;
            float z = localPosition.z;

            Vector3 p = new Vector3 (
                                        _pX + x * _rightX + y * _upX + z * _forwardX,
                                        _pY + x * _rightY + y * _upY + z * _forwardY,
                                        _pZ + x * _rightZ + y * _upZ + z * _forwardZ );

            return p;
        }

        /// <summary>
        /// Uses only the y row, which gives the same value as the y of GetGlobalPosition.
        /// </summary>
        public float GetAltitude(Vector3 localPosition)
        {
            float yOffset = localPosition.x * _rightY + localPosition.y * _upY + localPosition.z * _forwardY;
            float altitude = _pY + yOffset;

            return altitude;
        }
        /// <summary>
        /// Same result as the Vector3 overload, taking the three coordinates separately.
        /// </summary>
        public float GetAltitude(float x, float y, float z)
        {
            float yOffset = x * _rightY + y * _upY + z * _forwardY;
            float altitude = _pY + yOffset;

            return altitude;
        }
    }
}
