/*
 * One node of an order chain: a target point of type T, an optional auxiliary packet and an Id,
 * linked to the following order through Next. The link fields Next, Last and Marked are left out
 * of JSON, while Id is written through JsonProperty despite its private setter. An Id is generated
 * when none is passed, and CleanUp flags the order Deleted and drops its references.
 */
using SeltaVel.Core.Id;
using Newtonsoft.Json;
using JetBrains.Annotations;

namespace SeltaVel.Core.UniverseRepresentation.Orders
{
	public class Order<T, TCoord, TAux> where TAux : IAuxOrderPacket
	{
		public T Point { get; set; }

		[JsonIgnore] public Order<T, TCoord, TAux> Next { get; set; }

		[JsonIgnore] public T Last { get; set; }

		[JsonIgnore] public bool Marked { get; set; } = false;

		public int TimesReachedMetric { get; set; } = 0;

		public int SavedNextOrderIndex { get; set; }

		[CanBeNull] public TAux AuxPacket { get; set; }

 
		[JsonProperty]
		public ObjectId Id { get; private set; }
 
		public float SpeedLimit { get; set; } = float.PositiveInfinity;
 
		public float MaxTotalPathLenght { get; set; } = float.PositiveInfinity;
		
		public bool Deleted { get; set; } = false;

		public Order(T point, TAux auxPacket, ObjectId objectId = null)
		{
			Point = point;
			AuxPacket = auxPacket;
			 
			Id = objectId ?? new ObjectId(true);
		}

		public void CleanUp()
		{
			Deleted = true;
			Point = default(T);
			Next = null;
			Last = default(T);
			AuxPacket = default(TAux);
		}
	}
}
