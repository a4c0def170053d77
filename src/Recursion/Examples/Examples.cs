/*
 * Examples of driving the Stack class: a binary tree of connections that push their own children,
 * and one- and two-dimensional flood fills that push unmarked neighbours. Run repeatedly takes an
 * element and hands it to a callback or an overridden Operate, which adds more work through
 * AddToStack. Progress lives in shared state: Visited flags, the fill arrays and the static
 * VisitationOrder list.
 */
using System.Collections.Generic;

namespace SeltaVel.Core.Recursion.Examples
{
	public class Connection : IStackable<Connection>
	{
		/// <summary>
		/// Shared by all instances and never reset, so ids keep rising across every tree built.
		/// </summary>
		public static int IDCOUNTER;
		public int Id;
		public bool Visited;

		public Connection ConnectionLeft { get; set; }
		public Connection ConnectionRight { get; set; }

		public bool VisitLeftFirst = true;

		public Connection(bool visitLeftFirst)
		{
			Id = IDCOUNTER++;
			VisitLeftFirst = visitLeftFirst;
		}

		/// <summary>
		/// Builds a full binary tree below this node: levels 2 gives 1 + 2 + 4 = 7 connections, and
		/// every child copies this node's VisitLeftFirst.
		/// </summary>
		public void FormUp(int levels)
		{
			if (levels > 0)
			{
				ConnectionLeft = new Connection(VisitLeftFirst);
				ConnectionRight = new Connection(VisitLeftFirst);
				ConnectionLeft.FormUp(levels - 1);
				ConnectionRight.FormUp(levels - 1);
			}
		}

		public override string ToString()
		{
			return string.Format("Connection {0}", Id);
		}

		/// <summary>
		/// Static, so it collects the ids of every Call across all trees and runs; nothing here
		/// clears it.
		/// </summary>
		public static List<int> VisitationOrder = new List<int>();

		public void Call(IStack<Connection> stack)
		{
			VisitationOrder.Add(Id);

			if (VisitLeftFirst)
			{
				if (ConnectionLeft != null && !ConnectionLeft.Visited)
				{
					// Marking a child when it is pushed, not when it runs, keeps it from being
					// queued twice; the node passed to Run is never marked.
					ConnectionLeft.Visited = true;
					stack.AddToStack(ConnectionLeft);
				}

				if (ConnectionRight != null && !ConnectionRight.Visited)
				{
					ConnectionRight.Visited = true;
					stack.AddToStack(ConnectionRight);
				}
			}
			else
			{
				if (ConnectionRight != null && !ConnectionRight.Visited)
				{
					ConnectionRight.Visited = true;
					stack.AddToStack(ConnectionRight);
				}

				if (ConnectionLeft != null && !ConnectionLeft.Visited)
				{
					ConnectionLeft.Visited = true;
					stack.AddToStack(ConnectionLeft);
				}
			}
		}
	}

	public class ConnectorUsingIStackable : StackWithStackable<Connection>
	{
		/// <summary>
		/// Operate is sealed in the base to call each element's own Call, so no callback is passed.
		/// </summary>
		public ConnectorUsingIStackable() : base(10)
		{
		}
	}

	public class FloodFillAlgorithm1D
	{
		private bool[] array = new bool[10000];

		public void Run()
		{
			// Starting at 5000, the fill spreads both ways until all 10000 cells are true.
			var stack = new Stack<int>(100, Call);
			stack.Run(5000);
		}

		public void Call(int position, IStack<int> stack)
		{
			array[position] = true;

			if (position - 1 >= 0)
			{
				if (!array[position - 1])
				{
					stack.AddToStack(position - 1);
				}
			}

			if (position + 1 < array.Length)
			{
				if (!array[position + 1])
				{
					stack.AddToStack(position + 1);
				}
			}
		}
	}

	public class FloodFillAlgorithm1DAsExtension : Stack<int>
	{
		private bool[] array = new bool[10000];

		/// <summary>
		/// The null callback is never invoked because Operate is overridden.
		/// </summary>
		public FloodFillAlgorithm1DAsExtension() : base(10, null)
		{
		}

		public override void Operate(int position)
		{
			array[position] = true;

			if (position - 1 >= 0)
			{
				if (!array[position - 1])
				{
					AddToStack(position - 1);
				}
			}

			if (position + 1 < array.Length)
			{
				if (!array[position + 1])
				{
					AddToStack(position + 1);
				}
			}
		}
	}

	public class FloodFillAlgorithm2D
	{
		public class XY
		{
			public int X;
			public int Y;

			public XY(int x, int y)
			{
				X = x;
				Y = y;
			}


			public override string ToString()
			{
				return string.Format("{0},{1}", X, Y);
			}
		}

		private bool[,] array = new bool[100, 100];

		public void Run()
		{
			var stack = new Stack<XY>(250, Call);
			stack.Run(new XY(50, 50));
		}

		public void Call(XY p, IStack<XY> stack)
		{
			array[p.X, p.Y] = true;

			if (p.X - 1 >= 0)
			{
				if (!array[p.X - 1, p.Y])
				{
					// Marking each neighbour before pushing it means every cell is queued at most
					// once.
					array[p.X - 1, p.Y] = true;
					stack.AddToStack(new XY(p.X - 1, p.Y));
				}
			}

			if (p.X + 1 < array.GetLength(0))
			{
				if (!array[p.X + 1, p.Y])
				{
					array[p.X + 1, p.Y] = true;
					stack.AddToStack(new XY(p.X + 1, p.Y));
				}
			}


			if (p.Y - 1 >= 0)
			{
				if (!array[p.X, p.Y - 1])
				{
					array[p.X, p.Y - 1] = true;
					stack.AddToStack(new XY(p.X, p.Y - 1));
				}
			}

			if (p.Y + 1 < array.GetLength(1))
			{
				if (!array[p.X, p.Y + 1])
				{
					array[p.X, p.Y + 1] = true;
					stack.AddToStack(new XY(p.X, p.Y + 1));
				}
			}
		}
	}
}
