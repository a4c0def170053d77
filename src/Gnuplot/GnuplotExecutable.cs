using System.IO;
using SeltaVel.Core.Help;

namespace SeltaVel.Core.Gnuplot
{
    /// <summary>
    /// The gnuplot program that every plotter starts. On Windows it is the copy under the solution
    /// root; elsewhere "gnuplot" is looked up on PATH (Debian's package gnuplot-nox).
    /// </summary>
    public static class GnuplotExecutable
    {
        public static string FilePath { get; set; } = Path.DirectorySeparatorChar == '\\'
            ? Path.Combine(SolutionPaths.Root, @"External\gnuplot\bin\gnuplot.exe")
            : "gnuplot";
    }
}
