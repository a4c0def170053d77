/*
 * Specialises the generic order types for points that return universal transforms. UniversalOrders
 * fills in the base class hooks: validity comes from the point's Valid flag and coordinates from
 * its UniversalTransform. Frame positions come from converting the universal position into a given
 * frame, and new points wrap a coordinate in a constant return.
 */
using SeltaVel.Core.Id;
using SeltaVel.Core.Returns;
using SeltaVel.Core.Returns.UnviersalTransforms;
using SeltaVel.Core.UniverseRepresentation.Orders;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames.Points;
using SeltaVel.Core.Types;
using JetBrains.Annotations;
using Newtonsoft.Json;
using UnityEngine;

namespace SeltaVel.Core.UniverseRepresentation.Orders
{
	public class FsAuxPacket : IAuxOrderPacket
	{
		public void FinishedWith()
		{
		}
	}

	public class UniversalOrder : Order<IUniversalTransformReturn, UniversalTransform, FsAuxPacket>
	{
		public UniversalOrder(IUniversalTransformReturn point, FsAuxPacket packet) : base(point, packet)
		{
		}
	}

	public class
		UniversalOrders<TAux> : Orders<IUniversalTransformReturn, UniversalTransform, TAux>, IOrderInterface
		where TAux : IAuxOrderPacket
	{
		[JsonConstructor]
		public UniversalOrders()
		{
		}

		public UniversalOrders(IUniversalTransformReturn currentCoord) : base(currentCoord)
		{
		}

		public bool MultipleOrders => Route.Count >= 2;

		protected override bool VALID(IUniversalTransformReturn t)
		{
			return t.Valid;
		}

		protected override UniversalTransform COORD(IUniversalTransformReturn t)
		{
			return t.UniversalTransform;
		}

		protected override Vector3 POINT(UniversalTransform t, UniversalFrame frame)
		{
			return frame.UniversalPositionToFramePosition(t.UniversalPosition);
		}

		protected override IUniversalTransformReturn MAKET(UniversalTransform coord)
		{
			return new UniversalTransformReturnConstant(coord);
		}

		/// <summary>
		/// The difference is taken in double precision and only then cast to float. With
		/// cancelVertical the y part is dropped, so a difference of (3, 10, 4) gives 5 instead of
		/// about 11.18.
		/// </summary>
		public override float DistanceBetween(UniversalTransform a, UniversalTransform b, bool cancelVertical)
		{
			Vector3d d = a.UniversalPosition - b.UniversalPosition;
			if (cancelVertical)
				d.y = 0;
			return (float) d.magnitude;
		}
	}
}
