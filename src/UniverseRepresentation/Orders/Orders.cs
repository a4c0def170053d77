using System.Collections.Generic;
using System.Runtime.Serialization;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames;
using Newtonsoft.Json;
using UnityEngine;

namespace SeltaVel.Core.UniverseRepresentation.Orders
{
	/// <summary>
	/// A route of waypoints. Each order links to the next one (the last may link back to make a
	/// patrol); Current is the order being headed for and From where its leg starts. Next is not
	/// saved, so the links and Current are written as indices and rebuilt after loading.
	/// </summary>
	public abstract class Orders<T, TCoord, TAux> where TAux : IAuxOrderPacket
	{
		public List<Order<T, TCoord, TAux>> Route { get; set; } = new List<Order<T, TCoord, TAux>>();

		/// <summary>
		/// The start of the route, then each point as it is reached, kept as a fixed T.
		/// </summary>
		public T From { get; set; }

		[JsonIgnore]
		public Order<T, TCoord, TAux> Current { get; private set; }

		[JsonProperty]
		private int CurrentIndex { get; set; } = -1;

		protected Orders()
		{
		}

		protected Orders(T currentCoord)
		{
			From = MAKET(COORD(currentCoord));
		}

		protected abstract bool VALID(T t);

		protected abstract TCoord COORD(T t);

		protected abstract Vector3 POINT(TCoord t, UniversalFrame frame);

		protected abstract T MAKET(TCoord coord);

		public abstract float DistanceBetween(TCoord a, TCoord b, bool cancelVertical);

		/// <summary>
		/// Puts the order after the last one in the route, keeping a patrol loop closed. With no
		/// current order it becomes the current one, travelled to from From.
		/// </summary>
		public void Add(Order<T, TCoord, TAux> order)
		{
			if (Route.Count > 0)
			{
				var tail = Route[Route.Count - 1];
				order.Next = tail.Next;
				tail.Next = order;
				order.Last = tail.Point;
			}

			Route.Add(order);

			if (Current == null)
			{
				Current = order;
				order.Last = From;
			}
		}

		/// <summary>
		/// Links the last order back to the first, so the route repeats.
		/// </summary>
		public void Loop()
		{
			if (Route.Count > 0)
				Route[Route.Count - 1].Next = Route[0];
		}

		/// <summary>
		/// Takes the order out, linking the orders before it to the one after it. Its packet is
		/// told it is finished with and the order is cleaned up (Deleted).
		/// </summary>
		public void Remove(Order<T, TCoord, TAux> order)
		{
			if (!Route.Remove(order))
				return;

			var next = order.Next == order ? null : order.Next;
			foreach (var o in Route)
			{
				if (o.Next == order)
					o.Next = next;
			}

			if (Current == order)
			{
				Current = next;
				if (next != null)
					next.Last = From;
			}

			order.AuxPacket?.FinishedWith();
			order.CleanUp();
		}

		/// <summary>
		/// Once 'here' is within reachDistance of the current point, counts the reach and moves on
		/// to the next order, whose leg then starts at that point. A current order whose point is
		/// no longer valid is passed over without counting. True when the current order changed.
		/// </summary>
		public bool CheckReached(TCoord here, float reachDistance, bool cancelVertical = false)
		{
			var current = Current;
			if (current == null || current.Deleted)
				return false;

			if (VALID(current.Point))
			{
				TCoord point = COORD(current.Point);
				if (DistanceBetween(here, point, cancelVertical) > reachDistance)
					return false;

				current.TimesReachedMetric++;
				From = MAKET(point);
			}

			Current = current.Next;
			if (Current != null)
				Current.Last = From;

			return true;
		}

		/// <summary>
		/// The wanted speed, capped by the current order's speed limit.
		/// </summary>
		public float LimitSpeed(float wantedSpeed)
		{
			return Current == null ? wantedSpeed : Mathf.Min(wantedSpeed, Current.SpeedLimit);
		}

		/// <summary>
		/// Where the current order's point lies in the frame; false when there is no valid current
		/// order.
		/// </summary>
		public bool CurrentPointInFrame(UniversalFrame frame, out Vector3 point)
		{
			if (Current == null || Current.Deleted || !VALID(Current.Point))
			{
				point = Vector3.zero;
				return false;
			}

			point = POINT(COORD(Current.Point), frame);
			return true;
		}

		/// <summary>
		/// The legs still to travel from 'here', following the links from the current order. A
		/// loop is followed once round (visited orders are Marked), invalid points are passed
		/// over, and the legs stop before the path length would pass the MaxTotalPathLenght of the
		/// order a leg ends at.
		/// </summary>
		public List<Pack<TCoord>> GetPacks(TCoord here)
		{
			var packs = new List<Pack<TCoord>>();
			foreach (var o in Route)
				o.Marked = false;

			TCoord last = here;
			float total = 0;
			for (var o = Current; o != null && !o.Marked && !o.Deleted; o = o.Next)
			{
				o.Marked = true;
				if (!VALID(o.Point))
					continue;

				TCoord point = COORD(o.Point);
				total += DistanceBetween(last, point, false);
				if (total > o.MaxTotalPathLenght)
					break;

				packs.Add(new Pack<TCoord>(last, point, packs.Count) {IsFirst = packs.Count == 0, IsLast = o.Next == null});
				last = point;
			}

			return packs;
		}

		[OnSerializing]
		private void SaveLinks(StreamingContext context)
		{
			foreach (var o in Route)
				o.SavedNextOrderIndex = Route.IndexOf(o.Next);

			CurrentIndex = Route.IndexOf(Current);
		}

		[OnDeserialized]
		private void RebuildLinks(StreamingContext context)
		{
			foreach (var o in Route)
				o.Next = o.SavedNextOrderIndex >= 0 && o.SavedNextOrderIndex < Route.Count ? Route[o.SavedNextOrderIndex] : null;

			foreach (var o in Route)
			{
				if (o.Next != null)
					o.Next.Last = o.Point;
			}

			Current = CurrentIndex >= 0 && CurrentIndex < Route.Count ? Route[CurrentIndex] : null;
			if (Current != null)
				Current.Last = From;
		}
	}
}
