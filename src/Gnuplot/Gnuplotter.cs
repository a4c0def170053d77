/*
 * Base for plot windows that drive a gnuplot process by writing commands to its standard input.
 * The constructor starts the process, and every public command method then writes its text and
 * flushes so gnuplot acts at once. Plot clears the recorded series unless Hold is set, lets the
 * subclass write its plot command, then records the series. As a result, AlreadyPlotted is true
 * inside DoPlot only when Hold has kept earlier series. Setting the title or any label rewrites
 * all four with enhanced-text markup and resends them together.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using SeltaVel.Core.Help;


namespace SeltaVel.Core.Gnuplot
{
    public abstract class Gnuplotter<T> : IGnuplotter
    {
        /// <summary>
        /// Writing these public fields directly sends nothing to gnuplot. Only the property setters
        /// call PlotBasics.
        /// </summary>
        public string _title;
        public string _xLabel;
        public string _yLabel;
        public string _zLabel;
        public string Title { get { return _title; } set { _title = value; PlotBasics(); } }
        public string XLabel { get { return _xLabel; } set { _xLabel = value; PlotBasics(); } }
        public string YLabel { get { return _yLabel; } set { _yLabel = value; PlotBasics(); } }
        public string ZLabel { get { return _zLabel; } set { _zLabel = value; PlotBasics(); } }

        /// <summary>
        /// When true, each Plot adds its series with replot. When false, the next Plot starts a
        /// fresh plot.
        /// </summary>
        public bool Hold { get; set; }

        /// <summary>
        /// Only input is redirected, so gnuplot's replies and errors are not read here.
        /// </summary>
        protected StreamWriter gnu;

        public List<T> Handles { get; private set; }

        public Gnuplotter()
        {
            _title = "";
            _xLabel = "";
            _xLabel = "";
            _zLabel = "";

            Handles = new List<T>();
            // GnuplotExecutable picks the program for this platform, and the process start
            // throws if the executable is not there.
            var process = new Process();
            process.StartInfo.FileName = GnuplotExecutable.FilePath;
            process.StartInfo.UseShellExecute = false;
            process.StartInfo.RedirectStandardInput = true;
            process.Start();
            // From here on, every command goes through this writer.
            gnu = process.StandardInput;
        }

        public void SetGrid()
        {
            gnu.WriteLine("set grid");
            gnu.Flush();
        }

        public void SetXTics(double spacing)
        {
            gnu.WriteLine(string.Format("set xtics {0} rotate", spacing));
            gnu.Flush();
        }

        public void SetAxisEqualRatio()
        {
            gnu.WriteLine("set size ratio -1");
            gnu.Flush();
        }

        public void SetAxisEqualRatio3d()
        {
            gnu.WriteLine("set view equal xyz");
            gnu.Flush();
        }


        /// <summary>
        /// Handles is not cleared, so with Hold set the next series still uses replot.
        /// </summary>
        public void Wipe()
        {
            gnu.WriteLine("clear");
            gnu.WriteLine("plot");
            gnu.Flush();
        }

        /// <summary>
        /// Sends replot so gnuplot redraws with the current settings. It does more than flush the
        /// stream.
        /// </summary>
        public void Flush()
        {
            gnu.WriteLine("replot");
            gnu.Flush();
        }

        public void ExecuteCommand(string txt)
        {
            gnu.WriteLine(txt);
            gnu.Flush();
        }


        public void Legend(string txt)
        {
            gnu.WriteLine(string.Format("set key {0}", (txt)));
            gnu.Flush();
        }

        /// <summary>
        /// Switches gnuplot to an EPS terminal, replots into filename.eps, then switches the
        /// terminal to win. After that it disposes the writer, so this plotter accepts no further
        /// commands.
        /// </summary>
        public string SavePlotToPsFile(string filename, bool show = false)
        {
            gnu.WriteLine("set term postscript eps enhanced color size 8,6  20");
            gnu.WriteLine(string.Format("set output \"{0}.eps\"", filename));
            gnu.WriteLine("replot");
            gnu.WriteLine("set term win");
            gnu.Flush();
            gnu.Dispose();
            // Waits two seconds so gnuplot has time to write the file before it is opened or its
            // path is returned.
            System.Threading.Thread.Sleep(2000);
            if (show)
            {
                Process.Start(filename + ".eps");
            }

            // The path is resolved against the current directory, the same relative name given to
            // gnuplot.
            return Path.GetFullPath(filename + ".eps");           
        }

        /// <summary>
        /// Turns °, µ and ² into enhanced-text markup, and escapes @ in the title only. Null fields
        /// are skipped.
        /// </summary>
        private void PlotBasics()
        {

            if (_title != null)
            {
                _title = _title.Replace("°", "{/Symbol \\260}");
                _title = _title.Replace("µ", "{/Symbol m}");
                _title = _title.Replace("²", "^2");
                _title = _title.Replace("@", "\\@");
            }

            if (_yLabel != null)
            {
                _yLabel = _yLabel.Replace("°", "{/Symbol \\260}");
                _yLabel = _yLabel.Replace("µ", "{/Symbol m}");
                _yLabel = _yLabel.Replace("²", "^2");
            }

            if (_xLabel != null)
            {
                _xLabel = _xLabel.Replace("°", "{/Symbol \\260}");
                _xLabel = _xLabel.Replace("µ", "{/Symbol m}");
                _xLabel = _xLabel.Replace("²", "^2");
            }

            if (_zLabel != null)
            {
                _zLabel = _zLabel.Replace("°", "{/Symbol \\260}");
                _zLabel = _zLabel.Replace("µ", "{/Symbol m}");
                _zLabel = _zLabel.Replace("²", "^2");
            }

            // All four settings go on one line as commands separated by semicolons, each value in
            // single quotes.
            gnu.WriteLine(string.Format("set title '{0}' ; set xlabel '{1}'  ; set ylabel '{2}'; set zlabel '{3}' ", Title, XLabel, YLabel, ZLabel));
            gnu.Flush();
        }

        public void Label(string labelText, double x, double y)
        {
            gnu.WriteLine(string.Format("set label '{0}' at {1},{2} ", labelText, x, y));
            gnu.Flush();
        }

        /// <summary>
        /// True once a series is recorded. Because Plot clears Handles when Hold is off, it stays
        /// false there.
        /// </summary>
        protected bool AlreadyPlotted
        {
            get
            {
                return (Handles.Count > 0);
            }
        }

        /// <summary>
        /// Clearing before DoPlot and adding after it lets DoPlot choose between plot and replot.
        /// </summary>
        public void Plot(T newPlot)
        {
            if (!Hold)
                Handles.Clear();

            DoPlot(newPlot);
            Handles.Add(newPlot);
        }

        protected abstract void DoPlot(T newPlot);

        public void SetLogY()
        {
            gnu.WriteLine("set logscale y");
            gnu.Flush();
        }

        public void SetLogX()
        {
            gnu.WriteLine("set logscale x");
            gnu.Flush();
        }

        public void SetLogXY()
        {
            gnu.WriteLine("set logscale xy");
            gnu.Flush();
        }

        public void SetXRange(double min, double max)
        {
            gnu.WriteLine(string.Format("set xrange [{0}:{1}]", min, max));
            gnu.Flush();
        }

        public void SetYRange(double min, double max)
        {
            gnu.WriteLine(string.Format("set yrange [{0}:{1}]", min, max));
            gnu.Flush();
        }

        public void VLine(double x)
        {
            // TextWriter.WriteLine with arguments fills {0} twice. The graph 0 to graph 1
            // coordinates span the full plot height, whatever the y range.
            gnu.WriteLine("set arrow from {0}, graph 0 to {0}, graph 1 nohead", x);
            gnu.Flush();
        }

        public void VLine_DownFrom_WithArrow(double x, double downFrom, ArrowHeadVariant headType, FillingVariant filling)
        {
            // Draws from (x, downFrom) down to y = 0. The head and filling are written by their
            // enum names.
            gnu.WriteLine("set arrow from {0}, {1} to {0}, 0 {2} {3}", x, downFrom, headType, filling);
            gnu.Flush();
        }

        public void HLine(double y)
        {
            // The line spans the full plot width in graph coordinates, at data height y.
            gnu.WriteLine("set arrow from graph 0, {0} to graph 1, {0} nohead", y);
            gnu.Flush();
        }

        public void Line(double x, double y, double x1, double y1)
        {
            // An arrow in data coordinates, drawn with gnuplot's default head.
            gnu.WriteLine("set arrow from {0}, {1} to {2}, {3}", x, y, x1, y1);
            gnu.Flush();
        }
    }
}
