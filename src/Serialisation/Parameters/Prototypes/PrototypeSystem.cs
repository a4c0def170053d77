/*
 * Base class for a set of Var-backed parameters identified by UniqueId. The constructor gathers
 * the type's attributes through ProtoSync and makes itself each Var's callback, so changes arrive
 * in SomethingChanged. That method either reports them to an attached syncroniser or runs the
 * single local change action. Save and Load wrap ProtoSync.SaveAll and LoadAll with an optional
 * header carrying UniqueId, and the ISerializable members round-trip the object through a
 * SuperSaverBytesWithId buffer using non-default saving.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Serialisation.AsDouble;
using SeltaVel.Core.Widgets;

namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
	[Serializable]
	public class PrototypeSystem : IPrototypeCallback, ISerializable
	{
		public uint UniqueId { get; set; }

		public ISetCallback CallbackToChangeSyncroniser { get; set; }

		public virtual void CleanUp()
		{
			this.CallbackToChangeSyncroniser = null;
			AttribSet attribSet = ProtoSync.Gather(base.GetType());
			foreach (IAttrib attrib in attribSet.Attributes)
			{
				Var var = attrib.GetBase(this);
				bool flag = var == null;
				if (!flag)
				{
					var.CleanUp();
				}
			}
		}

		public void LinkUp(object backingObjectForVarFromProperty)
		{
			PropertyInfo[] properties = base.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			Type type = typeof(Var);
			foreach (PropertyInfo propertyInfo in properties)
			{
				bool flag = type.IsAssignableFrom(propertyInfo.PropertyType);
				if (flag)
				{
					Var var = propertyInfo.GetValue(this) as Var;
					var.ProvideBackingObject(backingObjectForVarFromProperty);
				}
			}
		}

		public virtual void Save(SuperSaverBytesWithId s, SaveCriteria saveCriteria)
		{
			// The header is written unless this is a multiplayer sync without a syncroniser that
			// asks for headers. Load tests the same condition, so the two must change together or
			// headers will be misread.
			bool flag = saveCriteria != SaveCriteria.MultiplayerSyncOfChanges || (this.CallbackToChangeSyncroniser != null && this.CallbackToChangeSyncroniser.WriteHeader);
			if (flag)
			{
				s.WriteHeader(this.UniqueId);
			}
			ProtoSync.SaveAll(s, this, saveCriteria);
		}

		public virtual bool Load(SuperSaverBytesWithId s, SaveCriteria loadCriteria, Version version)
		{
			uint length = 10U;
			// When headers apply, ReadWriteHeader must return true; otherwise Load returns false
			// and no values are applied.
			bool flag = !((this.CallbackToChangeSyncroniser != null && this.CallbackToChangeSyncroniser.WriteHeader) || loadCriteria != SaveCriteria.MultiplayerSyncOfChanges) || s.ReadWriteHeader(this.UniqueId, ref length);
			bool result;
			if (flag)
			{
				// Non-default saves omit attributes that are at their defaults, so every Var is
				// reset first. Anything absent from the stream then ends at its default instead of
				// keeping an older value.
				bool flag2 = loadCriteria == SaveCriteria.SavingOfNonDefaultValues;
				if (flag2)
				{
					this.ResetToDefault();
					this.Loaded = true;
				}
				ProtoSync.LoadAll(s, this, loadCriteria, version);
				result = true;
			}
			else
			{
				result = false;
			}
			return result;
		}

		protected virtual void CreatePackets()
		{
		}

		protected Action _onChange = null;

		public bool Loaded { get; set; } = false;

		public PrototypeSystem(uint uniqueId)
		{
			this.UniqueId = uniqueId;
			// CreatePackets is virtual and runs before any derived constructor body, so an
			// override cannot rely on fields that body sets.
			this.CreatePackets();
			AttribSet attribSet = ProtoSync.Gather(base.GetType());
			foreach (IAttrib attrib in attribSet.Attributes)
			{
				Var @base = attrib.GetBase(this);
				bool flag = @base != null;
				if (flag)
				{
					@base.Callback = this;
				}
				else
				{
					AdvLogger.LogWarning("Callback cannot be set as the property does not exist", LogOptions._AlertDevInGame);
				}
			}
		}

		public virtual void SomethingChanged(ChangeResponseType responseType)
		{
			bool flag = this.CallbackToChangeSyncroniser != null;
			if (flag)
			{
				// Each flag limits registration to once, until MultiplayerChangeAcknowledged or
				// RunLocalChangeFunction clears it, so repeated changes cause a single
				// WeHaveChanged or CallLocalChangeFunction call. A false return leaves the flag
				// clear, so the next change tries again.
				bool flag2 = !this._multiplayerSyncChangeRegistered && responseType == ChangeResponseType.All;
				if (flag2)
				{
					bool flag3 = this.CallbackToChangeSyncroniser.WeHaveChanged(this);
					if (flag3)
					{
						this._multiplayerSyncChangeRegistered = true;
					}
				}
				bool flag4 = !this._localSyncChangeRegistered && this._onChange != null && responseType != ChangeResponseType.None;
				if (flag4)
				{
					bool flag5 = this.CallbackToChangeSyncroniser.CallLocalChangeFunction(this);
					if (flag5)
					{
						this._localSyncChangeRegistered = true;
					}
				}
			}
			else
			{
				// Without a syncroniser the change action runs at once for LocalOnly and All; All
				// also logs a warning with a stack trace.
				switch (responseType)
				{
				case ChangeResponseType.None:
					break;
				case ChangeResponseType.LocalOnly:
					{
						bool flag6 = this._onChange != null;
						if (flag6)
						{
							this._onChange();
						}
					}
					break;
				case ChangeResponseType.All:
					AdvLogger.LogWarning(string.Format("Change sync not enabled for {0} and we are only set up to call local change methods.", base.GetType()), LogOptions.StackTrace);
					{
						bool flag7 = this._onChange != null;
						if (flag7)
						{
							this._onChange();
						}
					}
					break;
				}
			}
		}

		public virtual void MultiplayerChangeAcknowledged()
		{
			this._multiplayerSyncChangeRegistered = false;
		}

		/// <summary>
		/// Only one action may be set; a second call throws, even with the same delegate.
		/// </summary>
		public void SetChangeAction(Action onChange, bool callNow = false)
		{
			bool flag = this._onChange != null;
			if (flag)
			{
				throw new Exception("Cannot add two or more callbacks");
			}
			this._onChange = onChange;
			bool flag2 = callNow;
			if (flag2)
			{
				this._onChange();
			}
		}

		public void RunLocalChangeFunction()
		{
			Action onChange = this._onChange;
			if (onChange != null)
			{
				onChange();
			}
			this._localSyncChangeRegistered = false;
		}

		public virtual void ResetToDefault()
		{
			AttribSet attribSet = ProtoSync.Gather(base.GetType());
			foreach (IAttrib attrib in attribSet.Attributes)
			{
				attrib.GetBase(this)?.Reset();
			}
		}

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Saves with non-default criteria into the shared ByteStore.MegaBytes buffer, then
			// stores ByteStore.Truncate of the first index bytes under key "i".
			SuperSaverBytesWithId superSaverBytesWithId = new SuperSaverBytesWithId(true);
			this.Save(superSaverBytesWithId, SaveCriteria.SavingOfNonDefaultValues);
			uint index = 0U;
			superSaverBytesWithId.Serialise(ByteStore.MegaBytes, ref index, 1UL, 1);
			info.AddValue("i", ByteStore.Truncate(index));
		}

		/// <summary>
		/// Chains to the uint constructor with id 0 so the Var callbacks are wired, then takes
		/// UniqueId from the first header in the stream. Load runs only when the stream's Id is 1;
		/// otherwise only UniqueId is restored.
		/// </summary>
		protected PrototypeSystem(SerializationInfo info, StreamingContext context) : this(0U)
		{
			byte[] array = (byte[])info.GetValue("i", typeof(byte[]));
			SuperSaverBytesWithId superSaverBytesWithId = new SuperSaverBytesWithId(false);
			uint cursor = 0U;
			superSaverBytesWithId.Deserialise(array, ref cursor, 1);
			this.UniqueId = superSaverBytesWithId.GetFirstHeaderId();
			bool flag = superSaverBytesWithId.Id == 1UL;
			if (flag)
			{
				this.Load(superSaverBytesWithId, SaveCriteria.SavingOfNonDefaultValues, null);
			}
		}

		public ulong SyncingSetId;

		public bool _multiplayerSyncChangeRegistered;

		private bool _localSyncChangeRegistered;

		/// <summary>
		/// Assigned by ProtoSystemStub.Update as this instance's local index plus the running
		/// offset.
		/// </summary>
		public uint SetIndex;
	}
}
