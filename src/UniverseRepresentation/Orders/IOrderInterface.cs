namespace SeltaVel.Core.UniverseRepresentation.Orders
{
	/// <summary>
	/// Marks a set of orders.
	/// </summary>
	public interface IOrderInterface
	{
	}

	/// <summary>
	/// Extra data an order carries; told when its order is removed from the route.
	/// </summary>
	public interface IAuxOrderPacket
	{
		void FinishedWith();
	}
}
