/*
 * Holds a sampled point spread function on a square grid, with its frequency, length and pixel
 * scales and an optional MTF array set by callers. It derives element counts, central indices and
 * elements per pixel from the scales. It renormalises the PSF against a pixel-spaced neighbourhood
 * and resamples it onto a small pixel grid at a given offset. It also writes slices to randomly
 * named data files to build gnuplot line plots.
 */
using System;
using System.Linq;
using SeltaVel.Core.Arrays;
using SeltaVel.Core.DataSaving;
using SeltaVel.Core.DataSources.Scales;
using SeltaVel.Core.DataSources;
using SeltaVel.Core.Gnuplot;
using SeltaVel.Core.Maths;
using UnityEngine;

namespace SeltaVel.Core.Misc
{
    public class Psf
    {
        public HelpfulArrayDouble  PsfData { get; private set; }

        public IScale FrequencyScale { get; private set; }
        public IScale LengthScale { get; private set; }
        public IScale PixelScale { get; private set; }

        public double ElementsPerPixel
        {
            // Grid length over the span of the pixel scale: 64 elements over pixel values 0..8
            // give 8.
            get { return ElementsHorizontal / (PixelScale.Xs.Last() - PixelScale.Xs.First()); }
        }

        public int ElementsHorizontal
        {
            get { return FrequencyScale.Xs.Length; }
        }

        public int ElementsVertical
        {
            // Also reads the frequency scale's length, so the grid is treated as square.
            get { return FrequencyScale.Xs.Length; }
        }


        public int CentralElementHorizontal
        {
            // The index just below the middle: 64 elements give 31, and CentralPointHorizontal
            // then gives 31.5, halfway between 31 and 32.
            get { return (ElementsHorizontal/2) - 1; }
        }

        public int CentralElementVertical
        {
            get { return (ElementsVertical/2) - 1; }
        }

        public double CentralPointHorizontal
        {
            get { return (ElementsHorizontal/2) - 0.5; }
        }

        public double CentralPointVertical
        {
            get { return (ElementsVertical/2) - 0.5; }
        }


        public double CentralValue
        {
            get { return PsfData[ CentralElementHorizontal, CentralElementVertical]; }
        }

        /// <summary>
        /// Not set by the constructor. PlotMtf reads it and MtfDataScalingFactorApplied, so both
        /// must be assigned first.
        /// </summary>
        public HelpfulArrayDouble MtfData { get; set; }


        public double MtfDataScalingFactorApplied { get; set; }

        public Psf(HelpfulArrayDouble psfData, IScale frequencyScale, IScale lengthScale, IScale pixelScale)
        {
            PsfData = psfData;
            FrequencyScale = frequencyScale;
            LengthScale = lengthScale;
            PixelScale = pixelScale;
        }


        public void Normalise()
        {
            var pixels = 7;
            // The snapshot keeps every denominator based on the original values while PsfData is
            // overwritten element by element.
            var originalData = new HelpfulArrayDouble(PsfData.CopyCoefficients2D());
            PsfData.SetBasedOnIndexFn((x, y) =>
            {
                var denom = 0.0;
                // Sums 15 by 15 samples (7 on each side) spaced one pixel apart in elements,
                // skipping any outside the grid. Negative values count as zero.
                for (int i = -pixels; i <= pixels; i++)
                {
                    for (int j = -pixels; j <= pixels; j++)
                    {
                        var sampleX = x + i*ElementsPerPixel;
                        var sampleY = y + j*ElementsPerPixel;
                        if (sampleX >= 0 && sampleY >= 0 && sampleX < ElementsHorizontal && sampleY < ElementsVertical)
                        {
                            denom += Math.Max(originalData[sampleX, sampleY],0);
                        }
                    }
                }
                // The element's own sample is in the sum (i = j = 0), so the denominator is zero
                // only when every sample clamps to zero, which gives NaN.
                return Math.Max(originalData[x,y],0) / denom;
            });
        }

        public HelpfulArrayDouble SampleOutAnArray( double xOffset, double yOffset, int pixelsX = 11, int pixelsY = 11)
        {
            // Sizes are forced odd so there is a central pixel: 10 becomes 11, and cX is then 5.
            if (pixelsX%2 == 0)  pixelsX++;
            if (pixelsY%2 == 0)  pixelsY++;

            double cX = (pixelsX - 1)/2;
            double cY = (pixelsY - 1)/2;

            var arrayToPaste = new HelpfulArrayDouble(new double[pixelsX,pixelsY]);
            arrayToPaste.SetBasedOnIndexFn((x, y) =>
            {
                // Output pixel x reads the PSF at its distance from the centre in elements,
                // counted from the central element. Offsets are subtracted, so a positive xOffset
                // moves the PSF towards higher output indices. Samples off the grid give 0.
                var nX = (x - cX)*ElementsPerPixel - xOffset + CentralElementHorizontal;
                var nY = (y - cY)*ElementsPerPixel - yOffset + CentralElementVertical;
                if (nX >= 0 && nY >= 0 && nX < ElementsHorizontal && nY < ElementsVertical)
                {
                    return  PsfData[nX, nY];
                }
                else
                {
                    return 0;
                }
            });

            return arrayToPaste;
        }

        public GnuLinePlot PlotMtf(string title)
        {
            var random = System.IO.Path.GetRandomFileName();
            // Plots MtfData at first index CentralElementHorizontal along its second index,
            // divided by the scaling factor, against the frequency scale. The data file is named
            // by GetRandomFileName.
            SavedData saveData = new DataSaver(random).Save(new VectorOrArraySource(this.ElementsHorizontal, (t => (this.FrequencyScale.Xs[t])), (t => (this.MtfData[this.CentralElementHorizontal, t]/this.MtfDataScalingFactorApplied)) ), "F", "MTF", 1.0);
            GnuLinePlot plot = new GnuLinePlot();

            plot.Hold = true;
            plot.XLabel = "Frequency [cy/mrad]";
            plot.YLabel = "MTF";
            plot.SetGrid();
            plot.Title = title;
            plot.SetYRange(0, 1);
            plot.Plot(new GnuLine("Slice through 2D MTF", saveData));
            return plot;
        }

        public void ImageOfMtf()
        {

        }


        public GnuLinePlot PlotPsfSlice(string title)
        {
            var random = System.IO.Path.GetRandomFileName();
            // The first line varies the second index at CentralElementHorizontal, and the second
            // varies the first index at CentralElementVertical. Positions are scaled by 1E6 to
            // match the micrometre label.
            SavedData saveData = new DataSaver(random).Save(new VectorOrArraySource(ElementsHorizontal, (t => (LengthScale.Xs[t]*1E6)), (t => (PsfData[CentralElementHorizontal , t]))), "F", "MTF", 1.0);

            var saveData2 = new DataSaver(System.IO.Path.GetRandomFileName()).Save(new VectorOrArraySource(ElementsHorizontal, (t => (LengthScale.Xs[t] * 1E6)), (t => (PsfData[t, CentralElementVertical]))), "F", "MTF", 1.0);
            GnuLinePlot plot = new GnuLinePlot();

            plot.Hold = true;
            plot.XLabel = "Position [um]";
            plot.YLabel = "PSF [-]";
            plot.Title = title;
            plot.SetGrid();
            plot.SetYRange(0, 1);
            plot.Plot(new GnuLine("Horizontal Slice through PSF", saveData));
            plot.Plot(new GnuLine("Vertical Slice through PSF", saveData2));
            return plot;
        }

    }
}
