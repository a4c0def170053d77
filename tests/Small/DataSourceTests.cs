/*
 * Checks the data-source types: sampled sources built from a scale and a function, with their
 * linear interpolation, normalisation and inverse lookup, and a DataCollection that multiplies
 * several sources over the range they share. Further tests show that the interpolator is not
 * rebuilt when points are added later, how ExpressedData accepts lists, rows, columns and scale
 * factors, how linear and log scales place their points, and how generated 2D and 3D sources lay
 * out their points. Each test builds its own objects, so the tests share no state and need no
 * order.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Core.DataSources;
using SeltaVel.Core.DataSources.Scales;
using SeltaVel.Core.Types;
using Xunit;

namespace SeltaVel.Core.Tests.Small
{
    /// <summary>
    /// Job 4: data sources and scales.
    /// </summary>
    public class DataSourceTests
    {
        private const double Tol = 1e-12;

        [Fact]
        public void SampledSourceInterpolatesNormalisesAndCombinesWithOtherSources()
        {
            // LinScale(0, 2, 5) gives five points from 0 to 2, spaced (2 - 0) / (5 - 1) = 0.5
            // apart, and the lambda squares each point to make Ys.
            var squares = new ScaleSource(new LinScale(0, 2, 5), x => x * x);
            Assert.Equal(new[] { 0, 0.5, 1, 1.5, 2 }, squares.Xs);
            Assert.Equal(new[] { 0, 0.25, 1, 2.25, 4 }, squares.Ys);

            // Straight line between (1, 1) and (1.5, 2.25).
            Assert.Equal(1.625, squares[1.25], 12);
            // At a sample point the interpolation returns the sample itself.
            Assert.Equal(2.25, squares[1.5], 12);
            // Outside the points the interpolator gives 0.
            Assert.Equal(0, squares[3], 12);

            // With minimum 0 and maximum 4, each y here becomes y / 4, so 2.25 becomes 0.5625,
            // while the source itself keeps its values.
            IDataSource unit = squares.Normalised();
            Assert.Equal(new[] { 0, 0.0625, 0.25, 0.5625, 1 }, unit.Ys);
            Assert.Equal(0, squares.MinY());
            Assert.Equal(4, squares.MaxY());

            // Inverse: the y of 2.25 is reached at x 1.5; half way between y 1 and 2.25 is x 1.25.
            Assert.Equal(1.25, squares.InterpolatorInverse[1.625], 12);

            var collection = new DataCollection();
            collection.AddSource(squares);
            // A function source, 10x over 0.5 to 5; at 1.25 it gives 12.5.
            collection.AddSource(new EquatableSource(x => 10 * x, 0.5, 5));
            // A constant 3 from -1 to 1.5.
            collection.AddSource(new ExpressedData(new double[] { -1, 1.5 }, new double[] { 3, 3 }));
            // The shared range runs from the largest start, 0.5 from the function source, to the
            // smallest end, 1.5 from the constant data.
            Assert.Equal(0.5, collection.xStart);
            Assert.Equal(1.5, collection.xEnd);
            // 1.625 * 12.5 * 3
            Assert.Equal(60.9375, collection[1.25], 10);
        }

        [Fact]
        public void InterpolatorIsBuiltOnceSoLaterPointsAreNotSeen()
        {
            var data = new ExpressedData(new double[] { 0, 1 }, new double[] { 0, 10 });
            // Half way between (0, 0) and (1, 10) gives 5, and this first read is where the
            // interpolator is built.
            Assert.Equal(5, data[0.5], 12);

            // Xs and Ys are the source's own lists, so adding to them changes the source directly.
            data.Xs.Add(2);
            data.Ys.Add(30);

            // 1.5 lies past the interpolator's last point, 1, so it reads 0, while xEnd reads the
            // list and already sees 2.
            Assert.Equal(0, data[1.5], 12);
            Assert.Equal(2, data.xEnd);
        }

        [Fact]
        public void ExpressedDataChecksItsShapes()
        {
            // The x and y lengths differ, 2 against 1.
            Assert.Throws<ArithmeticException>(() => new ExpressedData(new double[] { 1, 2 }, new double[] { 1 }));
            // Arrays that are not a single row or a single column, or whose lengths differ, are
            // refused.
            Assert.Throws<ArithmeticException>(() => new ExpressedData(new double[2, 2], new double[2, 1]));
            Assert.Throws<ArithmeticException>(() => new ExpressedData(new double[1, 2], new double[3, 3]));
            // A row of three against a column of two: the shapes are accepted but the lengths
            // differ.
            Assert.Throws<ArithmeticException>(() => new ExpressedData(new double[1, 3], new double[2, 1]));

            // A 1 by 3 row and a 3 by 1 column are both flattened to three values.
            var rowAndColumn = new ExpressedData(new double[,] { { 1, 2, 3 } }, new double[,] { { 4 }, { 5 }, { 6 } });
            Assert.Equal(new double[] { 1, 2, 3 }, rowAndColumn.Xs);
            Assert.Equal(new double[] { 4, 5, 6 }, rowAndColumn.Ys);

            // The two extra arguments multiply every x by 1000 and every y by 0.5.
            var scaled = new ExpressedData(new double[] { 1, 2 }, new double[] { 3, 4 }, 1000, 0.5);
            Assert.Equal(new double[] { 1000, 2000 }, scaled.Xs);
            Assert.Equal(new double[] { 1.5, 2 }, scaled.Ys);

            // Given only ys, the xs are the indices 0, 1 and 2.
            var indexed = new ExpressedData(new double[] { 7, 8, 9 });
            Assert.Equal(new double[] { 0, 1, 2 }, indexed.Xs);
        }

        [Fact]
        public void ScalesSpaceTheirPointsEvenlyOrByPowersOfTen()
        {
            // Three points from -1.5 to 0.5 are spaced (0.5 - -1.5) / (3 - 1) = 1 apart: -1.5,
            // -0.5, 0.5; XsScaledBy(2) returns them doubled.
            var lin = new LinScale(-1.5, 0.5, 3);
            Assert.Equal(1.0, lin.Interval, 12);
            Assert.Equal(new[] { -3.0, -1.0, 1.0 }, lin.XsScaledBy(2));
            // -0.5 and 0.5 are equally close to zero; the first wins.
            lin.ZeroAnElement();
            // Every point moved by the same 0.5, so the interval stays 1 and the chosen point sits
            // on zero.
            Assert.Equal(new[] { -1.0, 0, 1.0 }, lin.Xs);

            // Equal ends repeat one value and give an interval of 0.
            var flat = new LinScale(2.0, 2.0, 3);
            Assert.Equal(new[] { 2.0, 2, 2 }, flat.Xs);
            Assert.Equal(0, flat.Interval);

            // The two-argument form lists each integer from 2 to 5 inclusive.
            var ints = new LinScale(2, 5);
            Assert.Equal(new double[] { 2, 3, 4, 5 }, ints.Xs);
            Assert.Equal(1, ints.Interval);

            // Four points a factor of ten apart: 1, 10, 100, 1000; checked to 9 places because
            // powers of ten are not exact in floating point.
            var log = new LogScale(1, 1000, 4);
            Assert.Equal(1, log[0], 9);
            Assert.Equal(10, log[1], 9);
            Assert.Equal(100, log[2], 9);
            Assert.Equal(1000, log[3], 9);
            Assert.Equal(4, log.Elements);
        }

        [Fact]
        public void GeneratedSourcesFillTheirPointsInOrder()
        {
            // Each function is called with indices 0, 1 and 2: x = 2i and y = i + 1.
            var line = new VectorOrArraySource(3, i => i * 2, i => i + 1);
            Assert.Equal(new double[] { 0, 2, 4 }, line.Xs);
            Assert.Equal(new double[] { 1, 2, 3 }, line.Ys);
            Assert.Empty(new VectorOrArraySource(0, i => i, i => i).Xs);

            // Indices 1..2 by 0..1, y fastest.
            var grid = new VectorOrArraySource3d(3, 2, i => 10 * i, j => j, (i, j) => 100 * i + j, startX: 1);
            // i runs from startX 1 to 2 and j from 0 to 1, with j changing fastest, which gives
            // four points; xStart and xEnd are the first and last x, 10 and 20.
            Assert.Equal(new double[] { 10, 10, 20, 20 }, grid.Xs);
            Assert.Equal(new double[] { 0, 1, 0, 1 }, grid.Ys);
            Assert.Equal(new double[] { 100, 101, 200, 201 }, grid.Zs);
            Assert.Equal(10, grid.xStart);
            Assert.Equal(20, grid.xEnd);

            var points = new List<Vector3d> { new Vector3d(1, 2, 3), new Vector3d(4, 5, 6) };
            // By default the vectors' y components become Ys.
            var unity = new ExpressedDataSource3d(points);
            Assert.Equal(new double[] { 2, 5 }, unity.Ys);
            // With true, y and z are swapped: Ys come from z and Zs from y, and yStart and yEnd
            // follow the swapped values.
            var swapped = new ExpressedDataSource3d(points, true);
            Assert.Equal(new double[] { 1, 4 }, swapped.Xs);
            Assert.Equal(new double[] { 3, 6 }, swapped.Ys);
            Assert.Equal(new double[] { 2, 5 }, swapped.Zs);
            Assert.Equal(3, swapped.yStart);
            Assert.Equal(6, swapped.yEnd);
        }
    }
}
