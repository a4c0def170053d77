/*
 * Describes a box by local minimum and maximum floats plus a position P and rotation R. It offers
 * named corner and face-centre points, both in local space and mapped to world space through
 * Transforms.LocalToGlobal. All points are computed on each read from the stored floats, so
 * Update, ScaleEverything or assigning P and R moves every point at once. Intersection compares
 * two boxes by their world centres and axis extents taken from the rotated size vector.
 */
using SeltaVel.Core.Help;
using UnityEngine;

namespace SeltaVel.Core.Geometry
{
    public class BoundingBox: IBoundingBox
    {
        private float _mx;
        private float _my;
        private float _mz;

        private float _Mx;
        private float _My;
        private float _Mz;

        /// <summary>
        /// Naming rule: Left and Right pick the x minimum or maximum, Bottom and Top pick y, and
        /// Back and Front pick z.
        /// </summary>
        public Vector3 LocalBackBottomLeft => new Vector3(this._mx, this._my, this._mz);

        public Vector3 LocalBackBottomRight => new Vector3(this._Mx, this._my, this._mz);

        public Vector3 LocalFrontBottomLeft => new Vector3(this._mx, this._my, this._Mz);

        public Vector3 LocalFrontBottomRight => new Vector3(this._Mx, this._my, this._Mz);

        public Vector3 LocalBackTopLeft => new Vector3(this._mx, this._My, this._mz);

        public Vector3 LocalBackTopRight => new Vector3(this._Mx, this._My, this._mz);

        public Vector3 LocalFrontTopLeft => new Vector3(this._mx, this._My, this._Mz);

        public Vector3 LocalFrontTopRight => new Vector3(this._Mx, this._My, this._Mz);

        /// <summary>
        /// Centre in a name means the midpoint of that axis, taken from the _mean properties. For
        /// example, y from 0 to 4 gives 2.
        /// </summary>
        public Vector3 LocalBackCentreLeft => new Vector3(this._mx, this._meany, this._mz);

        public Vector3 LocalBackCentreRight => new Vector3(this._Mx, this._meany, this._mz);

        public Vector3 LocalFrontCentreLeft => new Vector3(this._mx, this._meany, this._Mz);

        public Vector3 LocalFrontCentreRight => new Vector3(this._Mx, this._meany, this._Mz);

        private float _meanx => (this._mx + this._Mx) * 0.5f;

        private float _meany => (this._my + this._My) * 0.5f;

        private float _meanz => (this._mz + this._Mz) * 0.5f;

        public Vector3 LocalCentreCentreLeft => new Vector3(this._mx, this._meany, this._meanz);

        public Vector3 LocalCentreCentreRight => new Vector3(this._Mx, this._meany, this._meanz);

        public Vector3 LocalFrontCentreCentre => new Vector3(this._meanx, this._meany, this._Mz);

        public Vector3 LocalBackCentreCentre => new Vector3(this._meanx, this._meany, this._mz);

        public Vector3 LocalCentreTopCentre => new Vector3(this._meanx, this._My, this._meanz);

        public Vector3 LocalCentreBottomCentre => new Vector3(this._meanx, this._my, this._meanz);

        public Vector3 LocalCentre => new Vector3(this._meanx, this._meany, this._meanz);

        /// <summary>
        /// Each global point passes its local point, together with the current P and R, to
        /// Transforms.LocalToGlobal on every read.
        /// </summary>
        public Vector3 GlobalBackBottomLeft => Transforms.LocalToGlobal(this.LocalBackBottomLeft, this.P, this.R);

        public Vector3 GlobalBackBottomRight => Transforms.LocalToGlobal(this.LocalBackBottomRight, this.P, this.R);

        public Vector3 GlobalFrontBottomLeft => Transforms.LocalToGlobal(this.LocalFrontBottomLeft, this.P, this.R);

        public Vector3 GlobalFrontBottomRight => Transforms.LocalToGlobal(this.LocalFrontBottomRight, this.P, this.R);

        public Vector3 GlobalBackTopLeft => Transforms.LocalToGlobal(this.LocalBackTopLeft, this.P, this.R);

        public Vector3 GlobalBackTopRight => Transforms.LocalToGlobal(this.LocalBackTopRight, this.P, this.R);

        public Vector3 GlobalFrontTopLeft => Transforms.LocalToGlobal(this.LocalFrontTopLeft, this.P, this.R);

        public Vector3 GlobalFrontTopRight => Transforms.LocalToGlobal(this.LocalFrontTopRight, this.P, this.R);

        public Vector3 GlobalBackCentreLeft => Transforms.LocalToGlobal(this.LocalBackCentreLeft, this.P, this.R);

        public Vector3 GlobalBackCentreRight => Transforms.LocalToGlobal(this.LocalBackCentreRight, this.P, this.R);

        public Vector3 GlobalFrontCentreLeft => Transforms.LocalToGlobal(this.LocalFrontCentreLeft, this.P, this.R);

        public Vector3 GlobalFrontCentreRight => Transforms.LocalToGlobal(this.LocalFrontCentreRight, this.P, this.R);

        public Vector3 GlobalCentre => Transforms.LocalToGlobal(this.LocalCentre, this.P, this.R);

        /// <summary>
        /// forwardsOffset is added after the transform along the box's rotated z axis, in whole
        /// units. With identity R, an offset of 2 adds (0,0,2).
        /// </summary>
        public Vector3 GlobalFrontCentreCentre(int forwardsOffset) =>
            Transforms.LocalToGlobal(this.LocalFrontCentreCentre, this.P, this.R) +
            this.R * new Vector3(0, 0, forwardsOffset);

        /// <summary>
        /// m and M read back the six stored floats, and S is their difference. No check is made
        /// that M lies above m.
        /// </summary>
        public Vector3 m => new Vector3(this._mx, this._my, this._mz);

        public Vector3 M => new Vector3(this._Mx, this._My, this._Mz);

        public Vector3 S => this.M - this.m;

        /// <summary>
        /// P and R default to the origin and no rotation. The parameterless constructor keeps these
        /// defaults, with all bounds at zero, until Update is called.
        /// </summary>
        public Vector3 P = Vector3.zero;

        public Quaternion R = Quaternion.identity;

        // ReSharper disable once TooManyDependencies
        public BoundingBox(Vector3 p, Quaternion r, Vector3 m, Vector3 M)
        {
            this._mx = m.x;
            this._my = m.y;
            this._mz = m.z;

            this._Mx = M.x;
            this._My = M.y;
            this._Mz = M.z;

            this.P = p;
            this.R = r;
        }

        public BoundingBox()
        {
        }

        // ReSharper disable once TooManyDependencies
        public void Update(Vector3 p, Quaternion r, Vector3 m, Vector3 M)
        {
            this._mx = m.x;
            this._my = m.y;
            this._mz = m.z;

            this._Mx = M.x;
            this._My = M.y;
            this._Mz = M.z;

            this.P = p;
            this.R = r;
        }

        // ReSharper disable once TooManyDependencies
        public BoundingBox(Vector3 p, Quaternion r, float mx, float my, float mz, float Mx, float My, float Mz)
        {
            this._mx = mx;
            this._my = my;
            this._mz = mz;

            this._Mx = Mx;
            this._My = My;
            this._Mz = Mz;

            this.P = p;
            this.R = r;
        }

        /// <summary>
        /// Scales the local bounds about the local origin rather than the centre, and leaves P and
        /// R unchanged. For example, x bounds 1 to 3 scaled by 2 become 2 to 6.
        /// </summary>
        public void ScaleEverything(float scale)
        {
            this._mx *= scale;
            this._my *= scale;
            this._mz *= scale;

            this._Mx *= scale;
            this._My *= scale;
            this._Mz *= scale;
        }


        public bool Intersection(BoundingBox b, float margin = 0, bool disallowVerticalStacking = false)
        {
            Vector3 C1 = this.GlobalCentre;
            Vector3 C2 = b.GlobalCentre;

            // The size vector S is rotated by R and made positive on each axis to give the extents
            // compared below.
            Vector3 S1 = Vectors.Abs(this.R * this.S);
            Vector3 S2 = Vectors.Abs(b.R * b.S);


            // Each axis test is doubled to avoid halving: twice the centre gap must not exceed
            // twice the margin plus the summed extents. For example, centre gap 3 with extents 2
            // and 4 gives 6 <= 6, which counts as an intersection.
            if (!disallowVerticalStacking)
                return 2F * Mathf.Abs(C1.x - C2.x) <= 2f * margin + (S1.x + S2.x) &&
                       2F * Mathf.Abs(C1.y - C2.y) <= 2f * margin + (S1.y + S2.y) &&
                       2F * Mathf.Abs(C1.z - C2.z) <= 2f * margin + (S1.z + S2.z);
            else
            {
                // With disallowVerticalStacking set, y is left out. Boxes one above the other then
                // count as intersecting whenever their x and z ranges overlap.
                return 2F * Mathf.Abs(C1.x - C2.x) <= 2f * margin + (S1.x + S2.x) &&
                       2F * Mathf.Abs(C1.z - C2.z) <= 2f * margin + (S1.z + S2.z);
            }
        }
    }
}
