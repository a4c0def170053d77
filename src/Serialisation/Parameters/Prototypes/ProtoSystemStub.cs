/*
 * Tracks, for one type, the properties holding PrototypeSystem instances, refusing two with the
 * same UniqueId and giving each a local index in the order added. Update turns those indices into
 * SetIndex values by adding a running offset shared across calls, and CleanUp forwards to each
 * held instance.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using SeltaVel.Core.Logger;

namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
	public class ProtoSystemStub
	{
		public Type OurType { get; }

		public ProtoSystemStub(Type type)
		{
			this.OurType = type;
		}

		public void AddProperty(PropertyInfo propertyInfo, PrototypeSystem instance)
		{
			bool flag = instance != null;
			if (flag)
			{
				// A repeated id makes HashSet.Add return false, and the ArgumentException is
				// thrown before anything is stored.
				bool flag2 = this._allParameterDataSetIds.Add(instance.UniqueId);
				if (flag2)
				{
					this.OurModuleProperties.Add(new Prop(propertyInfo, instance.UniqueId, (uint)this.OurModuleProperties.Count));
				}
				else
				{
					throw new ArgumentException(string.Format("The ID {0} is already in use so {1} cannot be added to {2}.", instance.UniqueId, propertyInfo.Name, this.OurType));
				}
			}
			else
			{
				AdvLogger.LogError("Instance was null", LogOptions._AlertDevInGame);
			}
		}

		/// <summary>
		/// For example, with offset 5 and three properties, SetIndex becomes 5, 6 and 7, and offset
		/// is left at 8 for the next stub.
		/// </summary>
		public void Update(object obj, ref uint offset)
		{
			foreach (Prop prop in this.OurModuleProperties)
			{
				(prop.PropertyInfo.GetValue(obj) as PrototypeSystem).SetIndex = prop.Index + offset;
			}
			offset += (uint)this.OurModuleProperties.Count;
		}

		public void CleanUp(object obj)
		{
			if (this.OurModuleProperties == null) return;
			foreach (Prop prop in this.OurModuleProperties)
			{
				(prop?.PropertyInfo?.GetValue(obj) as PrototypeSystem)?.CleanUp();
			}
		}

		public List<Prop> OurModuleProperties = new List<Prop>();

		private readonly HashSet<uint> _allParameterDataSetIds = new HashSet<uint>();
	}
}
