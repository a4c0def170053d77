/*
 * Keeps an axis-aligned box as a minimum corner m and a maximum corner M, with center and size
 * derived from them. UpdateSize pads the given local bounds by half a unit on every side and keeps
 * that padded pair. UpdateTransform places the padded local bounds at a position and rotation
 * through BoundingBox, then refits m and M around its eight world corners. AddChild widens the box
 * to take in another. center and size are refreshed only by CalcSizeAndCentre, which these methods
 * call last; the m and M setters do not call it.
 */
using SeltaVel.Core.Help;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Core.Geometry
{
    public class AABB : IAABB
    {
        public Vector3 m { get; set; }
        public Vector3 M { get; set; }
        public Vector3 center { get; private set; }
        public Vector3 size { get; private set; }

        private Vector3 lm, lM;
        private Vector3[] _ps = new Vector3[8];

        public AABB(Vector3 lm, Vector3 lM) => this.UpdateSize(lm, lM);

        public void UpdateSize(Vector3 lm, Vector3 lM)
        {
            // Padding example: lm (0,0,0) and lM (3,1,1) give m (-0.5,-0.5,-0.5), M (3.5,1.5,1.5)
            // and size (4,2,2). The padded pair is also kept in lm and lM so UpdateTransform can
            // always start again from the local box.
            this.m = lm - new Vector3(0.5f, 0.5f, 0.5f);
            this.M = lM + new Vector3(0.5f, 0.5f, 0.5f);
            this.lm = lm - new Vector3(0.5f, 0.5f, 0.5f);
            this.lM = lM + new Vector3(0.5f, 0.5f, 0.5f);
            this.CalcSizeAndCentre();
        }

        public void UpdateTransform(Vector3 p, Quaternion r)
        {
            BoundingBox bb = new BoundingBox(p, r, this.lm, this.lM);
            this._ps[0] = bb.GlobalBackBottomLeft;
            this._ps[1] = bb.GlobalBackBottomRight;
            this._ps[2] = bb.GlobalBackTopLeft;
            this._ps[3] = bb.GlobalBackTopRight;
            this._ps[4] = bb.GlobalFrontBottomLeft;
            this._ps[5] = bb.GlobalFrontBottomRight;
            this._ps[6] = bb.GlobalFrontTopLeft;
            this._ps[7] = bb.GlobalFrontTopRight;

            // Starting from the infinities lets the first corner set both bounds, so the box ends
            // up fitting the eight rotated corners exactly.
            this.m = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
            this.M = new Vector3(float.NegativeInfinity, float.NegativeInfinity, float.NegativeInfinity);
            for (var i = 0; i < 8; i++)
            {
                this.m = Vectors.Min(this.m, this._ps[i]);
                this.M = Vectors.Max(this.M, this._ps[i]);
            }

            this.CalcSizeAndCentre();
        }

        public void AddChild(IAABB child)
        {
            this.m = Vectors.Min(this.m, child.m);
            this.M = Vectors.Max(this.M, child.M);

            this.CalcSizeAndCentre();
        }

        private void CalcSizeAndCentre()
        {
            this.center = 0.5f * (this.m + this.M);
            this.size = this.M - this.m;
        }


        public bool Contains(Vector3 p, float margin)
        {
            return this.m.x - margin <= p.x && this.m.y - margin <= p.y && this.m.z - margin <= p.z && this.M.x + margin >= p.x
                   && this.M.y + margin >= p.y && this.M.z + margin >= p.z;
        }

        /// <summary>
        /// Both sides are doubled so that half sizes need no division. For example, centres 0 and 3
        /// on x with sizes 2 and 4 give 6 &lt;= 6, so boxes that only touch count as intersecting.
        /// </summary>
        public bool Intersection(IAABB b, float margin = 0f) =>
            2F * Mathf.Abs(this.center.x - b.center.x) <= 2f * margin + (this.size.x + b.size.x) &&
            2F * Mathf.Abs(this.center.y - b.center.y) <= 2f * margin + (this.size.y + b.size.y) &&
            2F * Mathf.Abs(this.center.z - b.center.z) <= 2f * margin + (this.size.z + b.size.z);


        public float ShortestDistanceFromPoint(Vector3 p)
        {
            // Each axis takes the gap outside the box, clamped at zero. For example, m (0,0,0), M
            // (2,2,2) and p (5,1,-4) give gaps 3, 0 and 4, so the distance is 5.
            float dx = Mathf.Max(this.m.x - p.x, p.x - this.M.x);
            float dy = Mathf.Max(this.m.y - p.y, p.y - this.M.y);
            float dz = Mathf.Max(this.m.z - p.z, p.z - this.M.z);
            dx = Mathf.Max(dx, 0.0f);
            dy = Mathf.Max(dy, 0.0f);
            dz = Mathf.Max(dz, 0.0f);
            return Mathf.Sqrt(dx * dx + dy * dy + dz * dz);
        }



        public static AABB BuildFromVector3List(IEnumerable<Vector3> list)
        {
            // An empty list leaves m above M, so after padding the result is an inverted box with
            // size -1999999 on each axis.
            Vector3 m = new Vector3(1e6f, 1e6f, 1e6f);
            Vector3 M = new Vector3(-1e6f, -1e6f, -1e6f);
            foreach (Vector3 p in list)
            {
                m = Vectors.Min(m, p);
                M = Vectors.Max(M, p);
            }

            return new AABB(m, M);
        }

        /// <summary>
        /// The constructor pads by 0.5, so the half unit is taken off first and the copy keeps
        /// this box's size.
        /// </summary>
        public AABB Duplicate() => (AABB)this.Duplicate(Vector3.zero);

        /// <summary>
        /// The copy is built from the current m and M. After UpdateTransform, it therefore takes
        /// the world-space box, shifted by offset, as its local bounds.
        /// </summary>
        public IAABB Duplicate(Vector3 offset) => new AABB(this.m + offset + new Vector3(0.5f, 0.5f, 0.5f), this.M + offset - new Vector3(0.5f, 0.5f, 0.5f));
    }
}
