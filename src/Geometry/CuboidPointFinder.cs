/*
 * Maps integer local bounds of a cuboid to world points at a fixed position and rotation. The
 * constructor stores the bounds and computes integer middles once. Each getter builds an integer
 * local point from min, max or middle values, converts it to Vector3 and passes it through
 * LocalToGlobal.
 */
using SeltaVel.Core.Help;
using SeltaVel.Core.Types;
using UnityEngine;

namespace SeltaVel.Core.Geometry
{
    public class CuboidPointFinder
    {
        /// <summary>
        /// Position and rotation are set only in the constructor, so placing the cuboid elsewhere
        /// needs a new finder.
        /// </summary>
        private Vector3 _position;
        private Quaternion _rotation;

        private int _minx;
        private int _miny;
        private int _minz;

        private int _maxx;
        private int _maxy;
        private int _maxz;

        private int _middlex;
        private int _middley;
        private int _middlez;

        public CuboidPointFinder(Vector3 position, Quaternion rotation, Vector3i minDimensions, Vector3i maxDimensions)
        {
            _position = position;
            _rotation = rotation;

            _minx = minDimensions.x;
            _miny = minDimensions.y;
            _minz = minDimensions.z;

            _maxx = maxDimensions.x;
            _maxy = maxDimensions.y;
            _maxz = maxDimensions.z;

            // The cast truncates toward zero. For example, bounds 0 and 3 give 1, and bounds -3
            // and 0 give -1.
            _middlex = (int) (0.5f * (_minx + _maxx));
            _middley = (int) (0.5f * (_miny + _maxy));
            _middlez = (int) (0.5f * (_minz + _maxz));
        }

        /// <summary>
        /// This is the same mapping every getter uses, so it also works for any other local point.
        /// </summary>
        public Vector3 LocalToGlobal(Vector3 local)
        {
            return Transforms.LocalToGlobal(local, _position, _rotation);
        }


        /// <summary>
        /// A corner is the integer bound itself, with no half-unit padding. For example, min 0 and
        /// max 3 put the left and right corners 3 units apart along x.
        /// </summary>
        public Vector3 GetBackBottomLeft()
        {
            return LocalToGlobal((Vector3)new Vector3i(_minx, _miny, _minz));
        }

        public Vector3 GetBackBottomRight()
        {
            return LocalToGlobal((Vector3)new Vector3i(_maxx, _miny, _minz));
        }

        public Vector3 GetBackTopLeft()
        {
            return LocalToGlobal((Vector3)new Vector3i(_minx, _maxy, _minz));
        }

        public Vector3 GetBackTopRight()
        {
            return LocalToGlobal((Vector3)new Vector3i(_maxx, _maxy, _minz));
        }

        public Vector3 GetFrontBottomLeft()
        {
            return LocalToGlobal((Vector3)new Vector3i(_minx, _miny, _maxz));
        }

        public Vector3 GetFrontBottomRight()
        {
            return LocalToGlobal((Vector3)new Vector3i(_maxx, _miny, _maxz));
        }

        public Vector3 GetFrontTopLeft()
        {
            return LocalToGlobal((Vector3)new Vector3i(_minx, _maxy, _maxz));
        }

        public Vector3 GetFrontTopRight()
        {
            return LocalToGlobal((Vector3)new Vector3i(_maxx, _maxy, _maxz));
        }



        /// <summary>
        /// Centre uses the truncated middle. For example, y from 0 to 3 gives 1 rather than 1.5.
        /// </summary>
        public Vector3 GetBackCentreLeft()
        {
            return LocalToGlobal((Vector3)new Vector3i(_minx, _middley, _minz));
        }

        public Vector3 GetBackCentreRight()
        {
            return LocalToGlobal((Vector3)new Vector3i(_maxx, _middley, _minz));
        }

        public Vector3 GetFrontCentreLeft()
        {
            return LocalToGlobal((Vector3)new Vector3i(_minx, _middley, _maxz));
        }

        public Vector3 GetFrontCentreRight()
        {
            return LocalToGlobal((Vector3)new Vector3i(_maxx, _middley, _maxz));
        }

        public Vector3 GetFrontCentreCentre()
        {
            return LocalToGlobal((Vector3)new Vector3i(_middlex, _middley, _maxz));
        }

        /// <summary>
        /// Up takes the maximum y, like Top, while x and z sit at their middles.
        /// </summary>
        public Vector3 GetCentreUpCentre()
        {
            return LocalToGlobal((Vector3)new Vector3i(_middlex, _maxy, _middlez));
        }
    }
}
