/*
 * Holds a step's previous and next coordinates and its index; IsFirst and IsLast start false.
 */
namespace SeltaVel.Core.UniverseRepresentation.Orders
{
	public class Pack<TCoord>
	{
		public bool IsFirst;

		public bool IsLast;

		public TCoord Last;

		public TCoord Next;

		public int Index;

		public Pack(TCoord rLast, TCoord rPoint, int index)
		{
			Last = rLast;
			Next = rPoint;
			Index = index;
		}
	}
}
