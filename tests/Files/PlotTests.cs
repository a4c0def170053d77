using System;
using System.Collections.Generic;
using System.IO;
using SeltaVel.Core.Arrays;
using SeltaVel.Core.DataSaving;
using SeltaVel.Core.DataSources;
using SeltaVel.Core.Gnuplot;
using SeltaVel.Core.Misc;
using SeltaVel.Core.Units;
using Xunit;

namespace SeltaVel.Core.Tests.Files
{
    /// <summary>
    /// Job 6: data files for plotting, and plots drawn by a real gnuplot (started from PATH) and
    /// saved as EPS. The data folder is this test's folder.
    /// </summary>
    public class PlotTests : FilesWorld
    {
        private readonly string _plottingFolder;

        public PlotTests()
        {
            _plottingFolder = DataSaver.PlottingFolder;
            DataSaver.PlottingFolder = Dir;
        }

        public override void Dispose()
        {
            DataSaver.PlottingFolder = _plottingFolder;
            base.Dispose();
        }

        /// <summary>
        /// Closing gnuplot's input ends it once the EPS is written; the saved file is a PostScript
        /// document holding the plot's texts.
        /// </summary>
        private string SaveAndRead(IGnuplotter plot, string name)
        {
            string saved = plot.SavePlotToPsFile(Path.Combine(Dir, name));
            Assert.Equal(Path.Combine(Dir, name + ".eps"), saved);
            Assert.True(new FileInfo(saved).Length > 0);
            string text = File.ReadAllText(saved);
            Assert.StartsWith("%!PS-Adobe", text);
            return text;
        }

        /// <summary>
        /// The name is cleaned of characters not allowed in file names; X is multiplied by xMul
        /// (0.5 x 1000 = 500).
        /// </summary>
        [Fact]
        public void DataSaverWritesTheColumnsOfADataSource()
        {
            var saver = new DataSaver("depth: run/1");
            SavedData saved = saver.Save(new ExpressedData(new[] { 0.5, 1.5 }, new[] { 2.0, 4.0 }), "t", "h", 1000);

            Assert.Equal("depth run1", saved.Filename);
            Assert.Equal(Path.Combine(Dir, "depth run1"), saved.FullPath);
            Assert.Equal(new[] { "#t\th", "500\t2", "1500\t4" }, File.ReadAllLines(saved.FullPath));

            saver.LinespaceBetweenLines = true;
            saver.Save(new ExpressedDataSource3d(new List<double> { 1, 2 }, new List<double> { 3, 4 }, new List<double> { 5, 6 }));
            Assert.Equal(new[] { "#X\tY\tZ", "1\t3\t5", "", "2\t4\t6", "" }, File.ReadAllLines(saved.FullPath));
        }

        [Fact]
        public void LinePlotIsDrawnByGnuplotAndSavedToAFile()
        {
            SavedData data = new DataSaver("speeds").Save(new ExpressedData(new[] { 0.0, 1, 2 }, new[] { 0.0, 1, 4 }));
            var plot = new GnuLinePlot();
            plot.Title = "Speed over time";
            plot.SetGrid();
            plot.Plot(new GnuLine("speed", data) { PointVariant = PointType.Circle });

            string eps = SaveAndRead(plot, "speeds");

            Assert.Contains("Speed over time", eps);
            Assert.Contains("(speed)", eps);
        }

        [Fact]
        public void ScatterAndImagePlotsAreSavedToFiles()
        {
            SavedData points = new DataSaver("points").Save(new ExpressedDataSource3d(
                new List<double> { 0, 1, 0 }, new List<double> { 0, 0, 1 }, new List<double> { 1, 2, 3 }));
            var scatter = new Gnu3dScatterPlot();
            scatter.Plot(new Gnu3dScatter("points", points) { Style = LineStyle.point });
            Assert.Contains("(points)", SaveAndRead(scatter, "scatter"));

            // A 1x1 red PNG.
            string png = Path.Combine(Dir, "pixel.png");
            File.WriteAllBytes(png, Convert.FromBase64String(
                "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4z8AAAAMBAQDJ/pLvAAAAAElFTkSuQmCC"));
            var image = new GnuImagePlot();
            image.Plot(new GnuImage(png, GnuImage.GnuImageFileType.png));
            SaveAndRead(image, "image");
        }

        [Fact]
        public void DataSourcePlotGoesThroughALinePlot()
        {
            new ExpressedData(new[] { 1.0, 2, 3 }, new[] { 3.0, 1, 2 }).Plot();

            Assert.Contains("(Visualised Data)", SaveAndRead(GnuLinePlot.LastPlot, "datasource"));
        }

        [Fact]
        public void HelpfulArrayPlot3dDrawsTheGrid()
        {
            var array = new HelpfulArrayDouble(new double[,] { { 0, 1 }, { 2, 3 } });

            Gnu3dScatterPlotInGrid plot = array.Plot3d();

            Assert.Contains("(\\(X\\))", SaveAndRead(plot, "array"));
        }

        /// <summary>
        /// Gnomonic lens, 10 mm focal length, 10 µm pixels: the centre pixel subtends
        /// 2·atan(5e-4) = 1e-3 − (2/3)(5e-4)³ ≈ 0.99999992 mrad, which goes into the title.
        /// </summary>
        [Fact]
        public void LensIfovPlotGoesThroughALinePlot()
        {
            GnuLine line = LensEquations.IfovForALens(LensEquationType.Gnomonical, new Length(10, LengthUnit.Mm), new Length(10, LengthUnit.Microns), 64);

            Assert.True(File.Exists(line.Data.FullPath));
            Assert.Contains("IFOV at centre of field is 0.9999999", SaveAndRead(GnuLinePlot.LastPlot, "lens"));
        }
    }
}
