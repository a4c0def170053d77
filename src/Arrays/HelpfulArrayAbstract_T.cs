/*
 * Stores a 1D, 2D or 3D grid of values in one flat array where x moves fastest, so cell (x, y, z)
 * sits at x + y*Width + z*Width*Height, and the X, Y and Z helpers turn a flat index back into
 * coordinates. Constructors flatten a multi-dimensional input into that layout and fix the shape
 * and Rank for the life of the object. Other members reach cells either by flat index, which works
 * for any rank, or through SUPER, which throws when Rank does not match. The generic base leaves
 * four conversion hooks and a fractional-coordinate indexer to the bool, double and float
 * subclasses. Those subclasses supply bilinear interpolation over the 2D grid, and the base uses
 * the hooks for arithmetic, statistics, casting and plotting.
 */
using SeltaVel.Core.DataSaving;
using SeltaVel.Core.DataSources;
using SeltaVel.Core.DataSources.Scales;
using SeltaVel.Core.Gnuplot;
using SeltaVel.Core.Types;
using System;
using System.Linq;

namespace SeltaVel.Core.Arrays
{
	/// <summary>
	/// Note this is based on the assumption the values match up to their indices
	/// </summary>
	public abstract class HelpfulArrayAbstract<T> : IArray<T>
	{
		/// <summary>
		/// Flat store of every cell, x fastest, then y, then z. Members loop to Elements and map
		/// indices with the shape fixed at construction, so any array assigned here must keep
		/// length Width*Height*Depth.
		/// </summary>
		public T[] Coefficients {get; set;}
		public int Width {get; private set;}
		public int Cols => Width;
		public int Height {get; private set;}
		public int Rows => Height;
		public int Depth {get; private set;}
		/// <summary>
		/// Middle index, or the one just left of it: Width 5 gives Ceiling(1.5) = 2, Width 4 gives
		/// Ceiling(1.0) = 1, and Width 1 gives 0.
		/// </summary>
		public int CentralWidthElement => (int)Math.Ceiling(Width/2.0-1.0);
		public int CentralHeightElement => (int)Math.Ceiling(Height/2.0-1.0);
		/// <summary>
		/// Total cell count, Width*Height*Depth; loops over the flat store run up to this value.
		/// </summary>
		public readonly int Elements;
		/// <summary>
		/// Number of dimensions given at construction, 1, 2 or 3; the 2D and 3D index mappers and
		/// many methods check it before running.
		/// </summary>
		public readonly int Rank;

		/// <summary>
		/// Subclasses read a value at fractional grid coordinates here; Interpolate and Plot3d go
		/// through it.
		/// </summary>
		public abstract double this[double x, double y] { get; }

		/// <summary>
		/// Cell at the middle index of each axis; rank 1 uses only the width index, and rank 3
		/// throws.
		/// </summary>
		public T CentralValue
		{
			get
			{
				if (Rank == 1)
					return Coefficients[CentralWidthElement];
				else if (Rank == 2)
					return Coefficients[SUPER(CentralWidthElement, CentralHeightElement)];
				else 
					throw new ArithmeticException("Not written yet");
			}
		}

		/// <summary>
		/// Width is the first dimension of the input and Height the second. Both are set before the
		/// loop because X divides by Width and Y wraps by Height. With a 3-by-2 input, flat index 4
		/// maps to X = 1, Y = 1, so it holds coefficients[1,1].
		/// </summary>
		public HelpfulArrayAbstract(T[,] coefficients)
		{
			Width = coefficients.GetLength(0);
			Height = coefficients.GetLength(1);
			Depth = 1;
			Rank = 2;

			Elements = Width*Height;
			
			//	If a 2D matrix is passed we create a 1D array based on superindex indexing
			Coefficients = new T[Elements];
			for (int a = 0;a < Width*Height; a++)
				Coefficients[a] = coefficients[X(a), Y(a)];
		}

		/// <summary>
		/// Takes the 2D slice of a 3D input at third index indexTotake. The result has Rank 2 and
		/// Depth 1, so the input's depth is not kept.
		/// </summary>
		public HelpfulArrayAbstract(T[,,] coefficients, int indexTotake)
		{
			Width = coefficients.GetLength(0);
			Height = coefficients.GetLength(1);
			Depth = 1;
			Rank = 2;

			Elements = Width*Height;

			//	If a 2D matrix is passed we create a 1D array based on superindex indexing
			Coefficients = new T[Elements];
			for (int a = 0; a < Width*Height; a++)
				Coefficients[a] = coefficients[X(a), Y(a), indexTotake];
		}

		/// <summary>
		/// A 1D input becomes a single row with Height and Depth of 1. Values are copied one by
		/// one, so later edits here do not reach the caller's array.
		/// </summary>
		public HelpfulArrayAbstract(T[] coefficients)
		{
			Width = coefficients.GetLength(0);
			Height = 1;
			Depth = 1;
			Rank = 1;

			Elements = Width;
			Coefficients = new T[Elements];
			for (int a = 0; a < Width; a++)
				Coefficients[a] = coefficients[a];
		}

		/// <summary>
		/// Depth is set before the loop because Z divides by Width*Height and wraps by Depth; flat
		/// index a holds coefficients[X(a), Y(a), Z(a)].
		/// </summary>
		public HelpfulArrayAbstract(T[,,] coefficients)
		{
			Width = coefficients.GetLength(0);
			Height = coefficients.GetLength(1);
			Depth = coefficients.GetLength(2);
			Rank = 3;
			
			Elements = Width*Height*Depth;
			Coefficients = new T[Elements];
			for (int a = 0; a < Elements; a++)
			{
				Coefficients[a] = coefficients[X(a), Y(a), Z(a)];
			}
		}

		public int Count(Func<T, bool> fn)
		{
			return Coefficients.Count(fn);
		}

		/// <summary>
		/// Uses the subclass conversion to bool as the test, so for numeric arrays it is true when
		/// any cell is nonzero.
		/// </summary>
		public bool Any()
		{
			return Any(fnToBool);
		}
		
		public bool Any(Func<T, bool> fn)
		{
			return Coefficients.Any(fn);
		}

		/// <summary>
		/// Compares cells after conversion to double; on an empty store the LINQ call throws
		/// InvalidOperationException.
		/// </summary>
		public double Min()
		{
			return Coefficients.Min(t => fnToDouble(t));
		}

		public double Max()
		{
			return Coefficients.Max(t => fnToDouble(t));
		}

		public double Interpolate(double x, double y)
		{
			return this[x, y];
		}

		/// <summary>
		/// Writes the grid to a data file with a random name and plots it as a 3D scatter. Each
		/// grid index t is mapped through the scale's Xs when a scale is given, and is used as is
		/// otherwise. Heights come from the fractional indexer at each integer cell, and the plot's
		/// grid divisions match Width and Height.
		/// </summary>
		public Gnu3dScatterPlotInGrid Plot3d(IScale xScale = null, IScale yScale = null)
		{
			SavedData dataFile = new DataSaver(System.IO.Path.GetRandomFileName()).Save(
				new
					VectorOrArraySource3d(Width, Height, t => xScale == null ? t : xScale.Xs[t], 
						t => yScale == null ? t : yScale.Xs[t], (x, y) =>
				{
					return this[(double)x, (double)y];
				}, 0, 0), "XShift","Com","C");
			Gnu3dScatterPlotInGrid gnuplot = new Gnu3dScatterPlotInGrid
			{
				xDivisions = Width,
				yDivisions = Height
			};
			gnuplot.XLabel = "(X)";
			gnuplot.YLabel = "(Y)";
			gnuplot.SetGrid();
			gnuplot.Plot(new Gnu3dScatter("", dataFile)
			{
				LineVariant = LineType.Black,
				DashVariant = DashType.Solid
			});
			return gnuplot;
		}

		/// <summary>
		/// Conversion hooks each subclass supplies. Arithmetic, statistics and the parameterless
		/// ToBool and ToFloat go through them, so results follow each subclass's own mapping; for
		/// bool, true is 1 and any nonzero double is true.
		/// </summary>
		protected abstract double fnToDouble(T t);
		protected abstract bool fnToBool(T t);
		protected abstract float fnToFloat(T t);
		protected abstract T fnDoubleToT(double d);

		/// <summary>
		/// Aggregate sequentially along the rows
		/// </summary>
		public T[] RowAggregateFn(Func<T, T, T> fn, T startingValue)
		{
			// Produces one folded value per row. Each row starts again from startingValue, and fn
			// runs left to right across it. Reads go through the 2D indexer, so this needs Rank 2.
			// Summing a row 1, 2, 3 from 0 gives 6.
			T[] ts = new T[Height];

			for (int yy = 0; yy < Height; yy++)
			{
				T val = startingValue;
				for (int xx = 0; xx < Width; xx++)
				{
					val = fn(val, this[xx, yy]);
				}
				ts[yy] = val;
			}

			return ts;
		}
		
		/// <summary>
		/// Aggregate sequentially along the cols
		/// </summary>
		public T[] ColumnAggregateFn(Func<T, T, T> fn, T startingValue)
		{
			// Mirror of the row fold: one value per column, folded top to bottom, also needing
			// Rank 2.
			T[] ts = new T[Width];

			for (int xx = 0; xx < Width; xx++)
			{
				T val = startingValue;
				for (int yy = 0; yy < Height; yy++)
				{
					val = fn(val, this[xx, yy]);
				}
				ts[xx] = val;
			}

			return ts;
		}

		public T TotalAggregateFn(Func<T, T, T> fn, T startingValue)
		{
			// Folds every cell in flat order, so it works for any rank; with an order-sensitive
			// fn, the x-fastest order decides the result.
			T val = startingValue;
			for (int ii = 0; ii < Elements; ii++) val = fn(val, Coefficients[ii]);
			return val;
		}

		public T[,,] CopyCoefficients3D()
		{
			// Rebuilds a multi-dimensional copy by inverting the flat layout; the result shares no
			// storage with Coefficients.
			if (Rank != 3) 
				throw new ArithmeticException("Can only copy 3D info to 3D");
            
			T[,,] newInfo = new T[Width,Height,Depth];
			for (int ii = 0; ii < Elements; ii++) newInfo[X(ii), Y(ii), Z(ii)] = Coefficients[ii];
			return newInfo;
		}

		public T[,] CopyCoefficients2D()
		{
			// Same inversion as the 3D copy, limited to Rank 2.
			if (Rank != 2) 
				throw new ArithmeticException("Can only copy 2D info to 2D");
            
			T[,] newInfo = new T[Width,Height];
			for (int ii = 0; ii < Elements; ii++) newInfo[X(ii), Y(ii)] = Coefficients[ii];
			return newInfo;
		}

		public T[] CopyCoefficients1D()
		{
			// Flat copy in storage order, valid for any rank.
			T[] newInfo = new T[Elements];
			for (int ii = 0; ii < Elements; ii++) newInfo[ii] = Coefficients[ii];
			return newInfo;
		}
		
	    public HelpfulArrayBool ToBool()
	    {
	        return ToBool(fnToBool);
	    }
	    
	    public HelpfulArrayFloat ToFloat()
	    {
	        return ToFloat(fnToFloat);
	    }
	    
		/// <summary>
		/// Builds an all-false array of the same rank and shape, then fills it by flat index. The
		/// shapes match, so flat index ii names the same cell in both arrays.
		/// </summary>
		public HelpfulArrayBool ToBool(Func<T, bool> fn)
		{
			HelpfulArrayBool newBoolArray = null; 
		    if (Rank == 1)
		    {
		        newBoolArray = new HelpfulArrayBool(new bool[Width]);
		    }
		    else if (Rank == 2)
		    {
		        newBoolArray = new HelpfulArrayBool(new bool[Width, Height]);
		    }
		    else if (Rank == 3)
		    {
		        newBoolArray = new HelpfulArrayBool(new bool[Width, Height, Depth]);
		    }
		    newBoolArray.SetBasedOnIndexFn(ii => fn(Coefficients[ii]));
			return newBoolArray;
		}
		
		/// <summary>
		/// Float counterpart of ToBool, with the same shape matching and flat-index fill.
		/// </summary>
		public HelpfulArrayFloat ToFloat(Func<T, float> fn)
		{
			HelpfulArrayFloat newFloatArray = null; 
		    if (Rank == 1)
		    {
		        newFloatArray = new HelpfulArrayFloat(new float[Width]);
		    }
		    else if (Rank == 2)
		    {
		        newFloatArray = new HelpfulArrayFloat(new float[Width, Height]);
		    }
		    else if (Rank == 3)
		    {
		        newFloatArray = new HelpfulArrayFloat(new float[Width, Height, Depth]);
		    }
		    newFloatArray.SetBasedOnIndexFn(ii => fn(Coefficients[ii]));
			return newFloatArray;
		}
		
		/// <summary>
		/// Flat result in storage order, for any rank.
		/// </summary>
		public _T[] Cast1D<_T>(Func<T, _T> fnCast) 
		{
			_T[] newVals = new _T[Elements];
			for (int ii = 0; ii < Elements; ii++)
			{
				newVals[ii] = fnCast(Coefficients[ii]);
			}
			return newVals;
		}
		
		/// <summary>
		/// Keeps the 2D shape; reads go through the 2D indexer, so this needs Rank 2.
		/// </summary>
		public _T[,] Cast2D<_T>(Func<T, _T> fnCast) 
		{
			_T[,] newVals = new _T[Width,Height];
			for (int x = 0; x < Width; x++)
			{
				for (int y = 0; y < Height; y++)
				{
					newVals[x,y] = fnCast(this[x,y]);
				}
			}
			return newVals;
		}

		/// <summary>
		/// Scans in storage order, along x and then on to the next y, and returns the first match.
		/// When nothing matches, found is false and the index is -1.
		/// </summary>
		public int FindFirst1D(Func<T, bool> fn, out bool found)
		{
			for (int ii = 0; ii < Elements; ii++)
			{
				if (fn(Coefficients[ii]))
				{
					found = true;
					return ii;
				}
			}
			found = false;
			return -1;
		}
		
		/// <summary>
		/// Same scan, but returns the match as (x, y), or (-1, -1) with found false. In a 3-wide
		/// grid, a match at flat index 5 gives (2, 1).
		/// </summary>
		public Vector2i FindFirst2D(Func<T, bool> fn, out bool found)
		{
			for (int ii = 0; ii < Elements; ii++)
			{
				if (fn(Coefficients[ii]))
				{
					found = true;
					return new Vector2i(X(ii), Y(ii));
				}
			}
			found = false;
			return new Vector2i(-1, -1);
		}
		
	    /// <summary>
	    /// Column of a flat index: index 7 in a 3-wide grid gives 7 % 3 = 1.
	    /// </summary>
	    protected int X(int superIndex)
	    {
	        return superIndex % Width;
	    }
		
	    /// <summary>
	    /// Row of a flat index, wrapped by Height so a 3D index gives its row within its layer.
	    /// Index 7 with Width 3 and Height 2 gives floor(7/3) = 2, then 2 % 2 = 0.
	    /// </summary>
	    protected int Y(int superIndex)
	    {
	        return (int)Math.Floor(superIndex / (float)Width) % Height;
	    }
		
	    /// <summary>
	    /// Layer of a flat index: index 7 with Width 3 and Height 2 gives floor(7/6) = 1.
	    /// </summary>
	    private int Z(int superIndex)
		{
			return (int)Math.Floor(superIndex / (float)(Width*Height)) % Depth;
		}
	    
	    /// <summary>
	    /// Inverse of X and Y for Rank 2: (1, 1) in a 3-wide grid is 1 + 1*3 = 4. Any other rank
	    /// throws, so the 2D indexer and the row, column and mask helpers built on it only work on
	    /// 2D arrays.
	    /// </summary>
	    private int SUPER(int x, int y)
	    {
	   		if (Rank != 2) 
				throw new ArithmeticException("The rank should be two- or we should not be here");
			if (x > Width || y > Height)
				throw new ArithmeticException("Why are you asking for values outside of the array?");
	   		return x + y * Width;
	    }
		
	    /// <summary>
	    /// 3D inverse: (1, 1, 1) with Width 3 and Height 2 is 1 + 3 + 6 = 10; it throws unless Rank
	    /// is 3.
	    /// </summary>
	    private int SUPER(int x, int y, int z)
	    {
	   		if (Rank != 3) 
				throw new ArithmeticException("The rank should be three- or  we should not be here");
			if (x > Width || y > Height || z > Depth)
				throw new ArithmeticException("Why are you asking for values outside of the array?");
			return x + y * Width + z * Width * Height;
	    }
	    
	    /// <summary>
	    /// Marks each row that has at least one cell passing fn; the inner loop stops at the first
	    /// hit. Needs Rank 2.
	    /// </summary>
	    public bool[] MatchingRows(Func<T, bool> fn)
	    {
	        bool[] matches = new bool[Height];
	        for (int yy = 0; yy < Height; yy++) 
	        {
	            for( int xx = 0; xx < Width; xx++) 
	            {
	               if (fn(Coefficients[SUPER(xx, yy)])) 
	               {
	               		matches[yy] = true;
	               		break;
	               }
	            }
	        }
	        return matches;
	    }
	    
	    /// <summary>
	    /// Column version of MatchingRows, with the same early stop and the same Rank 2
	    /// requirement.
	    /// </summary>
	    public bool[] MatchingCols(Func<T, bool> fn)
	    {
	        bool[] matches = new bool[Width];
	        for (int xx = 0; xx < Width; xx++) 
	        {
	            for( int yy = 0; yy < Height; yy++) 
	            {
	               if (fn(Coefficients[SUPER(xx, yy)])) 
	               {
	               		matches[xx] = true;
	               		break;
	               }
	            }
	        }
	        return matches;
	    }
	    
	    /// <summary>
	    /// Smallest value in each row as a double, seeded with the row's first cell, so Width must
	    /// be at least 1. Needs Rank 2.
	    /// </summary>
	    public double[] RowMin()
	    {
	        double[] ratios = new double[Height];
	        for (int yy = 0; yy < Height; yy++) 
	        {
	            double min = fnToDouble(Coefficients[SUPER(0, yy)]);
	            for( int xx = 1; xx < Width; xx++) 
	            {
	                min = Math.Min(min, fnToDouble(Coefficients[SUPER(xx, yy)]));
	            }
	            ratios[yy] = min;
	        }
	        return ratios;
	    }
	    
	    /// <summary>
	    /// Sample standard deviation: the squared deviations are divided by Elements - 1. For
	    /// values 1, 2, 3 the mean is 2, the squared deviations sum to 2, and 2/2 = 1 gives a
	    /// result of 1. An empty store returns 0.
	    /// </summary>
	    public double StandardDeviation()
	    {
	    	if (Elements == 0) 
	    		return 0;
	    	
	    	double sum = 0;
	    	for (int ii = 0; ii < Elements; ii++) sum = sum + fnToDouble(Coefficients[ii]);
	    	double mean = sum/(float)Elements;
	    	double variance = 0;
	    	for (int ii = 0; ii < Elements; ii++) variance = variance + Math.Pow(fnToDouble(Coefficients[ii])-mean, 2.0);
	        return Math.Sqrt(variance / (float)(Elements - 1));
	    }
	    
	    public void CopyToClipboardForMatlab() // Legacy 
	    {
	        
	    }
		
		/// <summary>
		/// Direct flat access with no rank check, valid for any rank.
		/// </summary>
		public T this[int superIndex]
		{
			get { return Coefficients[superIndex]; }
			set { Coefficients[superIndex] = value; }
		}

	    /// <summary>
	    /// 2D access through SUPER, so it needs Rank 2.
	    /// </summary>
	    public T this[int xIndex, int yIndex]
	    {
	        get { return Coefficients[SUPER(xIndex, yIndex)]; }
	        set { Coefficients[SUPER(xIndex, yIndex)] = value; }
	    }
	    
	    public T this[Vector2i t]
	    {
	        get { return Coefficients[SUPER(t.x, t.y)]; }
	        set { Coefficients[SUPER(t.x, t.y)] = value; }
	    }
	    
	    /// <summary>
	    /// Scales every cell through double and back. A bool array therefore keeps its true cells
	    /// for any nonzero d and clears them all for d = 0.
	    /// </summary>
	    public void MultiplyBy(double d)
	    {
	        for (int ii = 0; ii < Elements; ii++) Coefficients[ii] = fnDoubleToT(fnToDouble(Coefficients[ii]) * d);
	    }
	    
	    /// <summary>
	    /// Multiplies cell by cell in flat order once rank and all three sizes match. The other
	    /// array's own hook turns its values into doubles, and the products overwrite this array.
	    /// </summary>
	    public void MultiplyBy(HelpfulArrayAbstract<T> otherArray)
	    {
	        if (Rank != otherArray.Rank) 
				throw new ArithmeticException("Ranks must be the same for a matrix piece-wise multiplication");

	        if (Rows != otherArray.Rows || Cols != otherArray.Cols || Depth != otherArray.Depth) 
				throw new ArithmeticException("Sizes must be the same for piece-wise matrix multiplication");
	        
	        for (int ii = 0; ii < Elements; ii++)
	        {
	        	Coefficients[ii] = fnDoubleToT(fnToDouble(Coefficients[ii]) * otherArray.fnToDouble(otherArray.Coefficients[ii]));
	        }
	    }
	    
	    /// <summary>
	    /// Checks that both masks are 1D, then defers to the bool[] overload.
	    /// </summary>
	    public void SampleIn(T[,] info, HelpfulArrayBool COLS, HelpfulArrayBool ROWS) 
	    {
	        if (COLS.Rank != 1) 
				throw new ArithmeticException("Rank must be 1");
	        
	        if (ROWS.Rank != 1) 
				throw new ArithmeticException("Rank must be 1");
			
	        SampleIn(info, COLS.Coefficients, ROWS.Coefficients);
	    }
	    
	    /// <summary>
	    /// Writes info back into the cells picked by both masks. k counts chosen columns and j
	    /// counts chosen rows, with j restarting for each chosen column. COLS needs at least Width
	    /// entries, ROWS at least Height, and info must cover the chosen counts. This is the
	    /// inverse of SampleOut.
	    /// </summary>
	    public void SampleIn(T[,] info, bool[] COLS, bool[] ROWS) 
	    {
	        int j = -1;
	        int k = -1;
        
	        for (int xx = 0; xx < Width; xx++) 
	        {
	            if (COLS[xx]) {
	                k++;
	                j = -1;
	                for (int yy = 0; yy < Height; yy++) 
	                {
	                    if (ROWS[yy]) {
	                        j++;
	                        this[xx, yy] = info[k, j];
	                    }
	                }
	            }
	        }
	    }
	    
	    public T[,] SampleOut(HelpfulArrayBool COLS, HelpfulArrayBool ROWS) 
	    {
	        if (COLS.Rank != 1) 
				throw new ArithmeticException("The cols must be of rank 1");
	        
	        if (ROWS.Rank != 1) 
				throw new ArithmeticException("The rows must be of rank 1");
	        
	        return SampleOut(COLS.Coefficients, ROWS.Coefficients);
	    }
	    
	    public T[,] SampleOut(bool[] COLS, bool[] ROWS) 
	    {
	        // Result size is the count of true flags in each mask. With COLS {true, false, true}
	        // and ROWS {false, true}, the result is 2 by 1 and holds this[0,1] and this[2,1].
	        T[,] results = new T[COLS.Count(t => t), ROWS.Count(t => t)];
	        
	        int j = -1;
	        int k = -1;
        
	        for (int xx = 0; xx < Width; xx++) 
	        {
	            if (COLS[xx]) {
	                k++;
	                j = -1;
	                for (int yy = 0; yy < Height; yy++) 
	                {
	                    if (ROWS[yy]) {
	                        j++;
	                        results[k, j] = this[xx, yy];
	                    }
	                }
	            }
	        }
	        return results;
	    }
	    
	    /// <summary>
	    /// Inclusive range over a 1D array, where a null bound means the matching end. Start 2 and
	    /// end 4 return three values. Bounds are checked before anything is copied.
	    /// </summary>
	    public T[] SampleOutRange(int? start, int? end)
        {
	        if (Rank != 1) 
				throw new ArithmeticException("The rank must be 1 to use this function");
	        
	        int startIndex = start ?? 0;
	        int endIndex = end ?? Width-1;
	        
	        if (endIndex >= Width)
				throw new ArithmeticException("Why is the end index out of bounds?");
	        
			if (startIndex < 0)
				throw new ArithmeticException("Why is the start index below 0?");

			if (startIndex > endIndex)
				throw new ArithmeticException("Why is the start index greater than the end index?");

			T[] results = new T[endIndex - startIndex + 1];
			
			int yy = 0;
			for (int i = startIndex; i <= endIndex; i++) 
			{
				results[yy++] = Coefficients[i];
			}
			return results;
        }
	    
	    /// <summary>
	    /// 2D block with inclusive bounds on each axis, where null means the full extent;
	    /// results[0,0] is the cell at (start1, start2).
	    /// </summary>
	    public T[,] SampleOutRange(int? start1, int? end1, int? start2, int? end2)
        {
	        if (Rank != 2) 
				throw new ArithmeticException("The rank must be 2 to use this function");
			
	        int startIndex1 = start1 ?? 0;
	        int endIndex1 = end1 ?? Width-1;
	        int startIndex2 = start2 ?? 0;
	        int endIndex2 = end2 ?? Height-1;
	        
	        if (endIndex1 >= Width)
				throw new ArithmeticException("Why is the first dimension end index out of bounds?");

	        if (endIndex2 >= Height)
				throw new ArithmeticException("Why is the second dimension end index out of bounds?");
	        
			if (startIndex1 < 0)
				throw new ArithmeticException("Why is the first dimension start index below 0?");

	        if (startIndex2 < 0)
				throw new ArithmeticException("Why is the second dimension start index below 0?");
			
			if (startIndex1 > endIndex1)
				throw new ArithmeticException("Why is the first dimension start index greater than the end index?");

			if (startIndex2 > endIndex2)
				throw new ArithmeticException("Why is the second dimension start index greater than the end index?");
	        
			T[,] results = new T[endIndex1 - startIndex1 + 1, endIndex2 - startIndex2 + 1];
			
			int x = 0;
			for (int i = startIndex1; i <= endIndex1; i++) 
			{
				int y = 0;
				for (int j = startIndex2; j <= endIndex2; j++) 
				{
					results[x, y++] = Coefficients[SUPER(i, j)];
				}
				x++;
			}
			return results;
        }
		
	    /// <summary>
	    /// 3D version with the same bound rules applied on each of the three axes.
	    /// </summary>
	    public T[,,] SampleOutRange(int? start1, int? end1, int? start2, int? end2, int? start3, int? end3)
        {
	        if (Rank != 3) 
				throw new ArithmeticException("The rank must be 3 to use this function");

	        int startIndex1 = start1 ?? 0;
	        int endIndex1 = end1 ?? Width-1;
	        int startIndex2 = start2 ?? 0;
	        int endIndex2 = end2 ?? Height-1;
	        int startIndex3 = start3 ?? 0;
	        int endIndex3 = end3 ?? Depth-1;
	        
	        if (endIndex1 >= Width)
				throw new ArithmeticException("Why is the first dimension end index out of bounds?");

	        if (endIndex2 >= Height)
				throw new ArithmeticException("Why is the second dimension end index out of bounds?");

	        if (endIndex3 >= Depth)
				throw new ArithmeticException("Why is the third dimension end index out of bounds?");
	        
			if (startIndex1 < 0)
				throw new ArithmeticException("Why is the first dimension start index below 0?");

	        if (startIndex2 < 0)
				throw new ArithmeticException("Why is the second dimension start index below 0?");

	        if (startIndex3 < 0)
				throw new ArithmeticException("Why is the third dimension start index below 0?");
			
			if (startIndex1 > endIndex1)
				throw new ArithmeticException("Why is the first dimension start index greater than the end index?");

			if (startIndex2 > endIndex2)
				throw new ArithmeticException("Why is the second dimension start index greater than the end index?");

			if (startIndex3 > endIndex3)
				throw new ArithmeticException("Why is the third dimension start index greater than the end index?");
	        
			T[,,] results = new T[endIndex1 - startIndex1 + 1, endIndex2 - startIndex2 + 1, endIndex3 - startIndex3 + 1];
			
			int x = 0;
			for (int i = startIndex1; i <= endIndex1; i++) 
			{
				int y = 0;
				for (int j = startIndex2; j <= endIndex2; j++) 
				{
					int z = 0;
					for (int k = startIndex3; k <= endIndex3; k++) 
					{
						results[x, y, z++] = Coefficients[SUPER(i, j, k)];
					}
					y++;
				}
				x++;
			}
			return results;
        }

        /// <summary>
        /// Allocates Height slots, which is one slot for Rank 1.
        /// </summary>
        public T[] SampleOutColumn(int colIndex)
	    {
	   		var col = new T[Height];
	   		SampleOutColumn(colIndex, ref col);
	   		return col;
	    }
        
        /// <summary>
        /// For Rank 1 the column is the single cell colIndex. For Rank 2, results must hold at
        /// least Height values and is filled top to bottom. Rank 3 throws.
        /// </summary>
        public void SampleOutColumn(int colIndex, ref T[] results)
	    {
	    	if (Rank == 1)
	    	{
	    		results[0] = Coefficients[colIndex];
	    	}
	    	else if (Rank == 2)
	    	{
	    		for (int yy = 0; yy < Height; yy++) 
	    			results[yy] = Coefficients[SUPER(colIndex, yy)];
	    	}
	    	else 
				throw new ArithmeticException("Only suppported for vectors and 2D matrix");    		
	    }

        /// <summary>
        /// Row counterpart of the column sampler: results must hold at least Width values, and Rank
        /// 1 and Rank 3 throw.
        /// </summary>
        public void SampleOutRow(int rowIndex, ref T[] results)
	    {
	    	if (Rank == 1)
	    	{
				throw new ArithmeticException("Why sample out a row of a single row?");
	    	}
	    	else if (Rank == 2)
	    	{
	    		for (int xx = 0; xx < Width; xx++) 
	    			results[xx] = Coefficients[SUPER(xx, rowIndex)];
	    	}
	    	else 
				throw new ArithmeticException("Only suppported for vectors and 2D matrix");    		
	    }

	    public T[] SampleOutRow(int rowIndex)
	    {
	   		var row = new T[Width];
	   		SampleOutRow(rowIndex, ref row);
	   		return row;
	    }
        
	    /// <summary>
	    /// Rewrites each cell from its own value in flat order, for any rank.
	    /// </summary>
	    public void SetBasedOnCurrentValueFn(Func<T, T> fn)
        {
        	for (int ii = 0; ii < Elements; ii++)
        		Coefficients[ii] = fn(Coefficients[ii]);
        }
	    
	    /// <summary>
	    /// Fills each cell from its flat index, for any rank; ToBool, ToFloat and Not rely on this.
	    /// </summary>
	    public void SetBasedOnIndexFn(Func<int, T> fn)
        {
        	for (int ii = 0; ii < Elements; ii++)
        		Coefficients[ii] = fn(ii);
        }

	    /// <summary>
	    /// Passes (x, y) derived from the flat index. On a 1D array y is always 0 because Height is
	    /// 1, and on a 3D array the same (x, y) repeats once per layer.
	    /// </summary>
	    public void SetBasedOnIndexFn(Func<int, int, T> fn)
        {
        	for (int ii = 0; ii < Elements; ii++)
        		Coefficients[ii] = fn(X(ii), Y(ii));
        }
	    
	    /// <summary>
	    /// Passes (x, y, z); on 1D or 2D arrays the missing coordinates are 0.
	    /// </summary>
	    public void SetBasedOnIndexFn(Func<int, int, int, T> fn)
        {
        	for (int ii = 0; ii < Elements; ii++)
        		Coefficients[ii] = fn(X(ii), Y(ii), Z(ii));
        }
	    
	    /// <summary>
	    /// Like the (x, y) fill, but also hands fn the cell's current value.
	    /// </summary>
	    public void SetBasedOnIndexAndCurrentFn(Func<int, int, T, T> fn)
        {
        	for (int ii = 0; ii < Elements; ii++)
        		Coefficients[ii] = fn(X(ii), Y(ii), Coefficients[ii]);
        }
	    
	    /// <summary>
	    /// Needs Rank 2 through SUPER; the row index picks y.
	    /// </summary>
	    public void SetFullRow(int row, T value)
	    {
	        for (int xx = 0; xx < Width; xx++) 
	        {
	        	Coefficients[SUPER(xx, row)] = value;
	        }
	    }

	    public void SetFullCol(int col, T value)
	    {
	        for (int yy = 0; yy < Height; yy++) 
	        {
	        	Coefficients[SUPER(col, yy)] = value;
	        }
	    }

	    public void SetAll(T value)
	    {
	        for (int ii = 0; ii < Elements; ii++) 
	        {
	        	Coefficients[ii] = value;
	        }
	    }
	    
	    /// <summary>
	    /// Rank 1 only, with exactly one mask entry per cell; cells whose flag is false keep their
	    /// value.
	    /// </summary>
	    public void SetUsingMask(bool[] mask, T valueToSet)
	    {
	   		if (Rank != 1) 
				throw new ArithmeticException("The rank must be the same as the rank of the mask");

	   		if (mask.Length != Elements) 
				throw new ArithmeticException("The number of elemetns of the mask should equal the number of elements in the matrix");

		    for (int ii = 0; ii < Elements; ii++)
		    {
		        if (mask[ii])
		            Coefficients[ii] = valueToSet;
		    }
	    }
	    
	    /// <summary>
	    /// Checks that both masks are 1D, then defers to the bool[] overload.
	    /// </summary>
	    public void SetUsingMask(HelpfulArrayBool dim1Mask, HelpfulArrayBool dim2Mask, Func<T, T> fnChange)
       	{
	   		if (dim1Mask.Rank != 1 || dim2Mask.Rank != 1) 
				throw new ArithmeticException("The rank should be 1");
		    
	   		SetUsingMask(dim1Mask.Coefficients, dim2Mask.Coefficients, fnChange);
        }
	    
	    /// <summary>
	    /// Changes a cell only when its column flag and its row flag are both true. On a 2-by-2
	    /// grid, masks {true, false} and {false, true} touch just (0, 1). dim1Mask needs Width
	    /// entries and dim2Mask needs Height.
	    /// </summary>
	    public void SetUsingMask(bool[] dim1Mask, bool[] dim2Mask, Func<T, T> fnChange)
       	{
	   		if (Rank != 2) 
				throw new ArithmeticException("The rank should be 2 to use this function");

		    for (int ii = 0; ii < Elements; ii++)
		    {
		        if (dim1Mask[X(ii)] && dim2Mask[Y(ii)])
		            Coefficients[ii] = fnChange(Coefficients[ii]);
		    }
        }

	    public void SetUsingMask(HelpfulArrayBool dim1Mask, int dim2Index, T toSet)
       	{
	   		SetUsingMask(dim1Mask.Coefficients, dim2Index, toSet);
        }

	    
	    /// <summary>
	    /// Sets the chosen columns of the single row dim2Index.
	    /// </summary>
	    public void SetUsingMask(bool[] dim1Mask, int dim2Index, T toSet)
       	{
	   		if (Rank != 2) 
				throw new ArithmeticException("The rank must be 2 to use this function");

		    for (int xx = 0; xx < Width; xx++)
		    {
		        if (dim1Mask[xx])
		            Coefficients[SUPER(xx, dim2Index)] = toSet;
		    }
        }
        
	    /// <summary>
	    /// Negates the caller's array in place before adding it, so the array comes back negated.
	    /// </summary>
	    public void SubFromRowBy(double[] change)
	    {
	    	for (int ii = 0; ii < change.Length; ii++) change[ii] = -change[ii];
	        ChangeRowValuesBy(change);
	    }

	    /// <summary>
	    /// Adds change[y] to every cell of row y through double conversion; change needs at least
	    /// Rows entries, and the array needs Rank 2.
	    /// </summary>
	    public void ChangeRowValuesBy(double[] change)
	    {
	        for (int yy = 0; yy < Rows; yy++) 
	        {
	            for (int xx = 0; xx < Cols; xx++) 
	            {
	               Coefficients[SUPER(xx, yy)] = fnDoubleToT(fnToDouble(Coefficients[SUPER(xx, yy)]) + change[yy]);
	            }
	        }
	    }
	    
	    /// <summary>
	    /// Sum of all cells as doubles, converted through fnToDouble.
	    /// </summary>
	    public double Sum() 
	    {
	    	double sum = 0;
	    	for (var ii = 0; ii < Elements; ii++) sum += fnToDouble(Coefficients[ii]);
	    	return sum;
        }
	    
	    /// <summary>
	    /// Divides by Elements in double arithmetic, so an empty store gives NaN.
	    /// </summary>
	    public double Mean()
	    {
	    	return Sum()/Elements;
	    }
	    
	    /// <summary>
	    /// Sum that uses a caller's mapping in place of fnToDouble.
	    /// </summary>
	    public double SumFn(Func<T, double> fn)
	    {
	    	double sum = 0;
	    	for (var ii = 0; ii < Elements; ii++) sum += fn(Coefficients[ii]);
	    	return sum;
	    }
	    
	    /// <summary>
	    /// The mapping also receives each cell's x and y, derived from its flat index.
	    /// </summary>
	    public double SumFn(Func<T, int, int, double> fn)
	    {
	    	double sum = 0;
	    	for (var ii = 0; ii < Elements; ii++) sum += fn(Coefficients[ii], X(ii), Y(ii));
	    	return sum;
	    }
	}

	/// <summary>
	/// Bool grid in which true counts as 1 and any nonzero double converts back to true.
	/// </summary>
	public class HelpfulArrayBool : HelpfulArrayAbstract<bool>
	{
		protected override double fnToDouble(bool t)
		{
			return t ? 1 : 0;
		}
        
		protected override bool fnToBool(bool t)
		{
			return t;
		}
		
		protected override float fnToFloat(bool t)
		{
			return t ? 1 : 0;
		}
		
		protected override bool fnDoubleToT(double d)
		{
			return d != 0;
		}
        
		public HelpfulArrayBool(bool[,] coef) : base(coef)
		{
		}

		public HelpfulArrayBool(bool[] coef) : base(coef)
		{
		}

		public HelpfulArrayBool(bool[,,] coef) : base(coef)
		{
		}

		/// <summary>
		/// Bilinear blend of the four surrounding cells, each counting 1 if true and 0 if false, so
		/// in-range points give a result between 0 and 1. Coordinates are clamped to the grid
		/// before the cells are picked.
		/// </summary>
		public override double this[double x, double y] 
		{ 
			get
			{
				double stiffness = 1;
				
				int xLow = (int)Math.Floor(x);
				int xUp = (int)Math.Ceiling(x );
				int yLow = (int)Math.Floor(y);
				int yUp = (int)Math.Ceiling(y);
				
				// Truncate
				xLow = Math.Max(0, Math.Min(xLow, Width-1));
				xUp = Math.Max(0, Math.Min(xUp, Width-1));
				yLow = Math.Max(0, Math.Min(yLow, Height-1));
				yUp = Math.Max(0, Math.Min(yUp, Height-1));
				
				// As in the double and float versions, a query lying on exactly one grid line is
				// widened to a neighbouring cell, so the corner weights do not collapse to zero.
				if (xLow == xUp && yLow == yUp)
				{
					return this[xLow , yLow] ? 1 : 0;
				}
				else
				{
					if (xLow == xUp)
					{
						if (xUp < Width-1)
							xUp++;
						else
							xLow--;
					}
					if (yLow == yUp)
					{
						if (yUp < Height-1)
							yUp++;
						else
							yLow--;
					}

					double xxLow = xLow;
					double xxHigh = xUp;
					double yyLow = yLow;
					double yyHigh = yUp;

					// At x = 0.25, y = 0.5, with (0,0) true and the other three cells false, the
					// result is the weight of (0,0): 0.75*0.5 = 0.375.
					double output = (stiffness * (this[xLow , yLow] ? 1 : 0)* (xxHigh-x)*(yyHigh-y) + 
						(this[xUp,yLow] ? 1 : 0)*(x-xxLow)*(yyHigh-y) + 
						(this[xLow,yUp] ? 1 : 0)*(xxHigh-x)*(y-yyLow) + 
						(this[xUp,yUp] ? 1 : 0)*(x-xxLow)*(y-yyLow));
					return output;
				}
			}
		}
		
		/// <summary>
		/// Returns the same shape with every cell flipped; it fills by flat index, so it works for
		/// any rank.
		/// </summary>
		public HelpfulArrayBool Not() 
		{
			HelpfulArrayBool newArray = null;
			if (Rank == 1)
				newArray = new HelpfulArrayBool(new bool[Width]);
			else if (Rank == 2)
				newArray = new HelpfulArrayBool(new bool[Width, Height]);
			else if (Rank == 3)
				newArray = new HelpfulArrayBool(new bool[Width, Height, Depth]);
			newArray.SetBasedOnIndexFn(ii => !this[ii]);
			return newArray;
		}
	}

	/// <summary>
	/// Double grid whose hooks pass values straight through; only zero counts as false.
	/// </summary>
	public class HelpfulArrayDouble : HelpfulArrayAbstract<double>
	{
		protected override double fnToDouble(double t)
		{
			return t;
		}

		protected override bool fnToBool(double t)
		{
			return t != 0;
		}

		protected override float fnToFloat(double t)
		{
			return (float)t;
		}
		
		protected override double fnDoubleToT(double d)
		{
			return d;
		}
        
		public HelpfulArrayDouble(double[,] coef) : base(coef)
		{
		}

		public HelpfulArrayDouble(double[,,] coef) : base(coef)
		{
		}

		public HelpfulArrayDouble(double[] coef) : base(coef)
		{
		}

		public HelpfulArrayDouble(double[,,] coef, int i) : base(coef, i)
		{
		}
		
		/// <summary>
		/// Bilinear interpolation. For x = 1.25, y = 0.5 the cells are (1,0), (2,0), (1,1) and
		/// (2,1), with weights 0.375, 0.125, 0.375 and 0.125, which sum to 1.
		/// </summary>
		public override double this[double x, double y] 
		{ 
			get
			{
				double stiffness = 1;
				
				int xLow = (int)Math.Floor(x );
				int xUp = (int)Math.Ceiling(x );
				int yLow = (int)Math.Floor(y);
				int yUp = (int)Math.Ceiling(y);

				// Truncate
				xLow = Math.Max(0, Math.Min(xLow, Width-1));
				xUp = Math.Max(0, Math.Min(xUp, Width-1));
				yLow = Math.Max(0, Math.Min(yLow, Height-1));
				yUp = Math.Max(0, Math.Min(yUp, Height-1));
				
				// Both axes land on a single cell after clamping, so that cell's value is returned
				// unblended; a point beyond the grid on both axes also lands here.
				if (xLow == xUp && yLow == yUp)
				{
					return this[xLow , yLow];
				}
				else
				{
					// On the last column, x = Width-1 widens down to xLow = Width-2. There the
					// low-cell weight xxHigh - x is 0, so only the last column contributes.
					if (xLow == xUp)
					{
						if (xUp < Width-1)
							xUp++;
						else
							xLow--;
					}
					if (yLow == yUp)
					{
						if (yUp < Height-1)
							yUp++;
						else
							yLow--;
					}

					double xxLow = xLow;
					double xxHigh = xUp;
					double yyLow = yLow;
					double yyHigh = yUp;

					double output = stiffness * this[xLow , yLow]* (xxHigh-x)*(yyHigh-y) + this[xUp,yLow]*(x-xxLow)*(yyHigh-y) + this[xLow,yUp]*(xxHigh-x)*(y-yyLow) + this[xUp,yUp]*(x-xxLow)*(y-yyLow);
					return output;
				}
			}
		}
		
		// Only applicable to 2D
		public HelpfulArrayDouble Transpose()
		{
			// Requires Rank 2, since the copy reads through the 2D indexer. For Width 3 and Height
			// 2, flat index 2 is (2, 0) here and lands at (0, 2) in the result.
			HelpfulArrayDouble newArray = null;
			
			newArray = new HelpfulArrayDouble(new double[Height, Width]);
			
			// Only transpose two dimensional fields in x/y
			for (int ii = 0; ii < newArray.Elements; ii++)
			{
				// The result is Height by Width; each cell of this array goes to its mirrored
				// cell there.
				newArray[Y(ii), X(ii)] = this[X(ii), Y(ii)];
			}
			return newArray;
		}
		
		/// <summary>
		/// Returns a rescaled copy and leaves this array unchanged. Each value becomes (v -
		/// min)/(max - min), so with min 2 and max 6 a value of 3 becomes 0.25.
		/// </summary>
		public HelpfulArrayDouble Normalise01() // Keeps all but normalises so that all values are between 0 and 1
		{
			HelpfulArrayDouble newArray = null; 
						
		    if (Rank == 1)
		    {
		        // Everything is fully copied
		        newArray = new HelpfulArrayDouble(CopyCoefficients1D());
		    }
		    else if (Rank == 2)
		    {
		        // Everything is fully copied
		        newArray = new HelpfulArrayDouble(CopyCoefficients2D());
		    }
		    else if (Rank == 3)
		    {
		        // Everything is fully copied
		        newArray = new HelpfulArrayDouble(CopyCoefficients3D());
		    }
			// Min and Max are read from this array, which holds the same values as the copy.
			double min = Min();
			double max = Max();
			double factor = 1/(max-min);

			for (int ii = 0; ii < newArray.Elements; ii++)
			{
				// Set L to a value between 0 and 1
				newArray.Coefficients[ii] = (newArray.Coefficients[ii]-min) * factor;
			}
			return newArray;
		}
	}
	
	/// <summary>
	/// Float grid; values widen to double for arithmetic and narrow back through a cast.
	/// </summary>
	public class HelpfulArrayFloat : HelpfulArrayAbstract<float>
	{	
		protected override double fnToDouble(float t)
		{
			return t;
		}
		
		protected override float fnToFloat(float t)
		{
			return t;
		}

		protected override bool fnToBool(float t)
		{
			return t != 0;
		}
		
		protected override float fnDoubleToT(double d)
		{
			return (float)d;
		}
        
		public HelpfulArrayFloat(float[,] coef) : base(coef)
		{
		}

		public HelpfulArrayFloat(float[] coef) : base(coef)
		{
		}

		public HelpfulArrayFloat(float[,,] coef) : base(coef)
		{
		}

		/// <summary>
		/// Same clamping, widening and bilinear weights as the double version, computed in double
		/// and returned as double.
		/// </summary>
		public override double this[double x, double y] 
		{ 
			get
			{
				double stiffness = 1;
				
				int xLow = (int)Math.Floor(x );
				int xUp = (int)Math.Ceiling(x );
				int yLow = (int)Math.Floor(y);
				int yUp = (int)Math.Ceiling(y);
				
				// Truncate
				xLow = Math.Max(0, Math.Min(xLow, Width-1));
				xUp = Math.Max(0, Math.Min(xUp, Width-1));
				yLow = Math.Max(0, Math.Min(yLow, Height-1));
				yUp = Math.Max(0, Math.Min(yUp, Height-1));
				
				if (xLow == xUp && yLow == yUp)
				{
					return this[xLow , yLow];
				}
				else
				{				
	                if (xLow == xUp)
	                {
	                    if (xUp < Width-1)
	                        xUp++;
	                    else
	                        xLow--;
	                }
	                if (yLow == yUp)
	                {
	                    if (yUp < Height-1)
	                        yUp++;
	                    else
	                        yLow--;
	                }
					
					double xxLow = xLow;
					double xxHigh = xUp;
					double yyLow = yLow;
					double yyHigh = yUp;
					
					double output = stiffness * this[xLow , yLow]* (xxHigh-x)*(yyHigh-y) + this[xUp,yLow]*(x-xxLow)*(yyHigh-y) + this[xLow,yUp]*(xxHigh-x)*(y-yyLow) + this[xUp,yUp]*(x-xxLow)*(y-yyLow);
					return output;
				}
			}
		}
	}
}
