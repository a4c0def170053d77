/*
 * Identifies an object within a faction as two ObjectIds. Equality covers both parts, the copy
 * helpers rebuild it from the integer ids, and the validity check requires both parts to be
 * linked.
 */
using Newtonsoft.Json;

namespace SeltaVel.Core.Id
{
    [System.Serializable]
    public class FactionObjectId
    {
        public ObjectId FactionId = new ObjectId(false);
        /// <summary>
        /// The field is readonly but still set by the constructors; after construction only
        /// FactionId can be replaced.
        /// </summary>
        public readonly ObjectId ObjectId = new ObjectId(false);

        public FactionObjectId(){}

        public FactionObjectId(ObjectId factionId, ObjectId objectId)
        {
            FactionId = factionId;
            ObjectId = objectId;
        }

        public FactionObjectId(int factionId, int objectId)
        {
            FactionId = new ObjectId(factionId);
            ObjectId = new ObjectId(objectId);
        }

        /// <summary>
        /// Keeps this object id and swaps in the given faction, e.g. [Faction 2,Design 7] with 5
        /// gives [Faction 5,Design 7].
        /// </summary>
        public FactionObjectId ReturnForDifferentFaction(int id)
        {
            return new FactionObjectId(id, ObjectId.Id);   
        }

        public FactionObjectId DeepCopy()
        {
            // New ObjectIds are built from the integer ids, so the copy shares no ObjectId
            // instance with this one.
            return new FactionObjectId(FactionId.Id, ObjectId.Id);
        }

        [JsonIgnore]
        public static FactionObjectId NoLinkage
        {
            get
            {
                // Returns a fresh default instance on every read, so changing one returned value
                // never affects another.
                return new FactionObjectId();
            }
        }

        [JsonIgnore]
        public bool AppearsValid
        {
            get
            {
                return !FactionId.HasNoLinkage && !ObjectId.HasNoLinkage;
            }
        }

        public override string ToString()
        {
            return string.Format("[Faction {0},Design {1}]", FactionId.Id, ObjectId.Id);
        }

        public static bool operator ==(FactionObjectId a, FactionObjectId b)
        {
            if (ReferenceEquals(a, b))
            {
                return true;
            }
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
            {
                return false;
            }
            return a.FactionId == b.FactionId && a.ObjectId == b.ObjectId;
        }

        public static bool operator !=(FactionObjectId a, FactionObjectId b)
        {
            return !(a == b);
        }

        public override int GetHashCode()
        {
            // Adds both hashes, which stays consistent with == because equal pairs give equal
            // sums.
            return FactionId.GetHashCode() + ObjectId.GetHashCode();
        }

        public override bool Equals(object other)
        {
            return other != null && other is FactionObjectId && this == (FactionObjectId)other;
        }
    }
}
