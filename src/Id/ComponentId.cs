/*
 * Holds a component's identity as a Guid plus a name, with a runtime number and a link count that
 * are kept out of JSON. Equality and hashing look only at the Guid, so instances with different
 * names or runtime numbers still compare equal.
 */
using System;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using Newtonsoft.Json;

namespace SeltaVel.Core.Id
{
    public class ComponentId
    {
        public Guid Guid { get; set; }
        public string Name { get; set; }
        [JsonIgnore]
        public int RuntimeId { get; set; }

        [JsonIgnore]
        public bool IsValid
        {
            // An empty Guid is the invalid state, which the parameterless constructor and
            // InvalidateId leave behind.
            get { return Guid !=  Guid.Empty; }
        }

        [JsonIgnore]
        public int NumberOfReferencesToThis { get; set; }

        [JsonConstructor]
        public ComponentId()
        {
            Guid = Guid.Empty;
            Name = "";
            // -1 is the runtime number that every constructor and InvalidateId set.
            RuntimeId = -1;
        }

        public ComponentId(Guid ourGuid, string  name )
        {
            Guid = ourGuid;
            Name = name;
            RuntimeId = -1;
        }

        /// <summary>
        /// Gives the same result as the other two-argument constructor; only the argument order
        /// differs.
        /// </summary>
        public ComponentId( string name, Guid ourGuid )
        {
            Guid = ourGuid;
            Name = name;
            RuntimeId = -1;
        }

        public void InvalidateId()
        {
            Guid = Guid.Empty;
            RuntimeId = -1;
            Name = "";
        }


        public override string ToString()
        {
            return string.Format("{0} [{1}] {2} (+{3})", Name, Strings.ShortenString(Guid.ToString(), 13, ""), RuntimeId, NumberOfReferencesToThis);
        }

        public static bool operator ==(ComponentId a, ComponentId b)
        {
            if (ReferenceEquals(a,b))
                {return true;}
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
                { return false; }
            // When neither side is null, only the Guid is compared, so Name, RuntimeId and link
            // counts are ignored.
            return a.Guid == b.Guid;
        }

        public static bool operator !=(ComponentId a,  ComponentId b)
        {
            return !(a == b);
        }

        public override int GetHashCode()
        {
            return Guid.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            ComponentId id = obj as ComponentId;
            if(id == null)
            {
                return false;
            }

            return id.Guid == Guid;
        }
    }
}
