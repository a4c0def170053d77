/*
 * Wraps a ComponentId as a component reference, valid only when the id is non-null and its Guid is
 * non-empty. Equality, hashing and Is(Guid) all depend on that check, so any two invalid
 * references compare equal. Set, Toggle and ClearReference replace the held id, while Copy builds
 * a new ComponentId from the current Guid and Name.
 */
using System;

namespace SeltaVel.Core.Id
{
	public class ReferenceToComponentId
	{
		public ComponentId Reference { get; set; }

		public bool IsValidReference
		{
			get
			{
				return Reference != null && Reference.Guid != Guid.Empty;
			}
		}

		public ReferenceToComponentId()
		{
			this.Reference = new ComponentId();
		}

		public ReferenceToComponentId(ComponentId reference)
		{
			this.Reference = reference;
		}

		public ReferenceToComponentId(Guid guid)
		{
			this.Reference = new ComponentId(guid, "unnamed");
		}

		public ReferenceToComponentId Copy()
		{
			// Reads this.Reference.Guid, so Reference must be non-null here.
			return new ReferenceToComponentId
			{
				Reference = new ComponentId(this.Reference.Guid, this.Reference.Name)
			};
		}

		public override string ToString()
		{
			return string.Format("[ReferenceToComponentId: Reference={0}]", this.Reference);
		}

		public void ClearReference()
		{
			this.Reference = new ComponentId();
		}

		public bool Is(ComponentId id)
		{
			return this.Reference == id;
		}

		public bool Is(ReferenceToComponentId idRef)
		{
			return this.Reference == idRef.Reference;
		}

		public bool Is(Guid guid)
		{
			// Is(Guid.Empty) is always false, since an empty Guid makes the reference invalid.
			return this.IsValidReference && this.Reference.Guid == guid;
		}

		public void Set(ComponentId id)
		{
			this.Reference = id;
		}

		public void Set(ReferenceToComponentId idRef)
		{
			this.Reference = idRef.Reference;
		}

		public void Set(Guid guid)
		{
			this.Reference = new ComponentId(guid, "unnamed");
		}

		public void Toggle(ComponentId id)
		{
			// Passing the id already held resets to a new ComponentId; any other id replaces it.
			this.Reference = ((!(this.Reference == id)) ? id : new ComponentId());
		}

		public static bool operator ==(ReferenceToComponentId a, ReferenceToComponentId b)
		{
			if ((object)a == (object)b)
			{
				return true;
			}
			if ((object)a == null || (object)b == null)
			{
				return false;
			}
			bool aIsValid = a.IsValidReference;
			bool bIsValid = b.IsValidReference;
			// Names are ignored: same Guid means equal, and valid never equals invalid.
			if (aIsValid && bIsValid)
			{
				return a.Reference.Guid == b.Reference.Guid;
			}
			if (!aIsValid && !bIsValid)
			{
				return true;
			}
			return false;
		}

		public static bool operator !=(ReferenceToComponentId a, ReferenceToComponentId b)
		{
			return !(a == b);
		}

		public override int GetHashCode()
		{
			if (this.IsValidReference)
			{
				return this.Reference.Guid.GetHashCode();
			}
			// A shared constant for all invalid references keeps hashing consistent with operator
			// ==.
			return 1;
		}

		public override bool Equals(object obj)
		{
			ReferenceToComponentId referenceToComponentId = obj as ReferenceToComponentId;
			return !(referenceToComponentId == null) && referenceToComponentId == this;
		}
	}
}
