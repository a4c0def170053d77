/*
 * Wraps a 2D kernel for spatial filtering, with helpers for its centre and for rescaling it to
 * unit noise gain. GenerateMatchedFilter builds a square zero-sum kernel. Its centre is a block
 * copied from a PSF sampled on an 11 by 11 pixel grid, its edges are a ring of equal negative
 * values whose total cancels the block, and the cells between are zero.
 */
using System;
using SeltaVel.Core.Arrays;
using SeltaVel.Core.DataSources;

namespace SeltaVel.Core.Misc
{
    public interface ISpatialFilterKernal
    {
        IArray<double> Kernal { get; }
        bool WidthOdd  {get;}
        bool HeightOdd{ get; }
        int ElementsLeftOfCentre { get; }
        int ElementsAboveCentre { get; }
        void ScaleVarianceToProvideUnityRandomNoiseGain();
    }


    public abstract class SpatialFilterKernalAbstract : ISpatialFilterKernal
    {
        public IArray<double> Kernal { get; protected set; }

        public SpatialFilterKernalAbstract(IArray<double> kernal)
        {
            Kernal = kernal;
        }

        public SpatialFilterKernalAbstract()
        {
        }

        public void ScaleVarianceToProvideUnityRandomNoiseGain()
        {
            // White noise of variance σ² comes out of a kernel with variance σ² times the sum of
            // squared weights, so dividing by its square root makes that gain 1. For example,
            // weights (3, 4) have squares summing to 25 and become (0.6, 0.8).
            var temp = Kernal.SumFn(t => t*t);
            var sqrt = Math.Sqrt(temp);

            Kernal.SetBasedOnCurrentValueFn(t => t/sqrt);
            temp = Kernal.SumFn(t => t*t);
            sqrt = Math.Sqrt(temp);

            // Recomputes the sum after scaling and throws if its square root is not within 1e-5 of
            // 1.
            if (Math.Abs(sqrt - 1.0) > 0.00001)
            {
                throw new Exception("Variance not cancelled");
            }

        }

        public bool WidthOdd { get { return (Kernal.Width)%2 == 1; } }

        public bool HeightOdd { get { return (Kernal.Height) % 2 == 1; } }

        /// <summary>
        /// Only odd sizes have a single centre: width 7 gives 3 elements each side, and even widths
        /// throw.
        /// </summary>
        public int ElementsLeftOfCentre { get { if (!WidthOdd) throw new Exception("Not defined yet");return (Kernal.Width - 1) / 2; } }

        public int ElementsAboveCentre { get { if (!HeightOdd) throw new Exception("Not defined yet"); return (Kernal.Height - 1)/2; } }
    }

    public class SpatialFilterKernal : SpatialFilterKernalAbstract
    {
        public SpatialFilterKernal(IArray<double> kernal) : base(kernal)
        {
        }

        public static ISpatialFilterKernal GenerateMatchedFilter(int psfSize,int totalSize, int negativeboarderSize, Psf psf)
        {
            if (psfSize % 2 == 0)
            {
                throw new ArithmeticException("The PSF size must be and odd size");
            }

            if (totalSize % 2 == 0)
            {
                throw new ArithmeticException("The total size must be and odd size");
            }

            // The PSF block must fit inside the border: a total of 9 with border 1 leaves a 7-wide
            // interior, so psfSize up to 7 passes.
            if (2*negativeboarderSize + psfSize > totalSize)
            {
                throw new ArithmeticException("The psf size falls under the negative boarder...");
            }

            var sampledPsf = psf.SampleOutAnArray(0, 0, 11, 11);
            var filter = new double[totalSize, totalSize];

            var cX = (totalSize - 1) / 2;
            var cY = (totalSize - 1) / 2;


            var sum = 0.0;
            var psfElementsOffCentreX = (psfSize - 1) / 2;

            // Copies the central psfSize by psfSize block of the sampled PSF to the centre of the
            // filter and sums it.
            for (int y = -psfElementsOffCentreX; y <= psfElementsOffCentreX; y++)
            {
                for (int x = -psfElementsOffCentreX; x <= psfElementsOffCentreX; x++)
                {
                    var v = sampledPsf[sampledPsf.CentralWidthElement + x, sampledPsf.CentralHeightElement + y];
                    filter[cX + x, cY + y] = v;
                    sum += v;
                }
            }

            // Border cells number totalSize² minus the interior squared: for total 9 and border 1
            // that is 81 - 49 = 32, each set to -sum/32 so the filter sums to zero. With border 0
            // the count is zero, but no cell is then assigned.
            var num = totalSize*totalSize;
            var keep = Math.Pow(totalSize - (negativeboarderSize * 2), 2);
            var change = num - keep;
            var background = -(sum/change);

            for (int y = 0; y < totalSize; y++)
            {
                for (int x = 0; x < totalSize; x++)
                {
                    if (x < negativeboarderSize || x >= totalSize - negativeboarderSize || y<negativeboarderSize || y>= totalSize - negativeboarderSize)
                    {
                        filter[x, y] = background;
                    }
                }
            }

            return new SpatialFilterKernal((new HelpfulArrayDouble(filter)));
        }

    }
}
