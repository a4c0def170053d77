/*
 * Serializable snapshot pairing a time with optional arrays of Vector3, Quaternion and float
 * values; each constructor sets only the arrays it takes and leaves the others null.
 */
using UnityEngine;

namespace SeltaVel.Core.Networking
{
    [System.Serializable]
    public class State
    {

        public double time;

        public Vector3[] v;

        public Quaternion[] r;

        public float[] f;

        /// <summary>
        /// The counts return 0 for a null array, so callers need no null check whichever
        /// constructor built the state.
        /// </summary>
        public int v_count
        {
            get
            {
                return this.v?.Length ?? 0;
            }
        }

        public int r_count
        {
            get
            {
                return this.r?.Length ?? 0;
            }
        }

        public int f_count
        {
            get
            {
                return this.f?.Length ?? 0;
            }
        }


        /// <summary>
        /// The arrays are kept by reference, not copied, so later changes made through the caller's
        /// arrays show in the state.
        /// </summary>
        public State(Vector3[] v, Quaternion[] r, float[] f, double time)
        {
            this.v = v;
            this.r = r;
            this.f = f;
            this.time = time;
        }
        public State(Vector3[] v, Quaternion[] r, double time)
        {
            this.v = v;
            this.r = r;
            this.time = time;
        }
        public State(Vector3[] v, double time)
        {
            this.v = v;
            this.time = time;
        }
        public State(float[] f, double time)
        {
            this.f = f;
            this.time = time;
        }
              
    }
}
