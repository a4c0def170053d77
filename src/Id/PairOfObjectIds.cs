/*
 * An ordered pair of ObjectIds with order-sensitive value equality and a check that both ids
 * appear valid.
 */
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;

namespace SeltaVel.Core.Id
{
    public class PairOfObjectIds
    {
        public bool ValidIds
        {
            get
            {
                return One.AppearsValid && Two.AppearsValid;
            }
        }

        public bool Compare(ObjectId one, ObjectId two)
        {
            // Order matters: for a pair built as (a, b), Compare(b, a) is false unless a and b are
            // equal.
            return one == One && two == Two;
        }

        public ObjectId One { get; set; }
        public ObjectId Two { get; set; }

        public PairOfObjectIds()
        {
            // Both ids start as ObjectId.NoLinkage, the same state that the static NoLinkage below
            // returns as a new instance on each read.
            One = ObjectId.NoLinkage;
            Two = ObjectId.NoLinkage;
        }

        public PairOfObjectIds(ObjectId one, ObjectId two)
        {
            One = one;
            Two = two;
        }

        public static PairOfObjectIds NoLinkage
        {
            get
            {
                return new PairOfObjectIds();
            }
        }

        public static bool operator ==(PairOfObjectIds a, PairOfObjectIds b)
        {
            if (ReferenceEquals(a,b))
                {return true;}
            if (ReferenceEquals(a,null) || ReferenceEquals(b,null))
                { return false; }
            return a.One == b.One && a.Two == b.Two; 
        }

        public static bool operator !=(PairOfObjectIds a, PairOfObjectIds b)
        {
            return !(a == b);
        }

        public override int GetHashCode()
        {
            // The sum is symmetric, so (a, b) and (b, a) share a hash even though == treats them
            // as different.
            return One.GetHashCode() + Two.GetHashCode();
        }

        public override bool Equals(object other)
        {
            return other != null && other is PairOfObjectIds && this == (PairOfObjectIds) other;
        }
    }
}
