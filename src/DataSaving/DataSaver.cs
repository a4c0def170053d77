/*
 * Writes two- or three-column data sources as tab-separated text files under a shared plotting
 * folder and reports where each file went. The constructor fixes the path once and creates its
 * directory, so every Save on one instance overwrites the same file. Each file begins with a "#"
 * header naming the columns, followed by one row per point. SavedData carries the full path and
 * the cleaned name back to callers.
 */
using System.IO;
using SeltaVel.Core.DataSources;
using SeltaVel.Core.Gnuplot;
using SeltaVel.Core.Help;

namespace SeltaVel.Core.DataSaving
{
    public class DataSaver : IDataSaver, IDataOnDisk
    {
        public string FullPath { get; private set; }
        public string Filename { get; private set; }

        /// <summary>
        /// Folder the data files go to: C:\Plotting\ on Windows, a "Plotting" folder in the temp
        /// folder elsewhere.
        /// </summary>
        public static string PlottingFolder { get; set; } = Path.DirectorySeparatorChar == '\\'
            ? "C:\\Plotting\\"
            : Path.Combine(Path.GetTempPath(), "Plotting");

        /// <summary>
        /// The cleaned name is kept as Filename, while FullPath places it under
        /// PlottingFolder.
        /// </summary>
        public DataSaver(string filename)
        {
            filename = Strings.CleanStringFilename(filename);
            Filename = filename;
            filename = Path.Combine(PlottingFolder, filename);

            // The directory comes from the combined path, so subfolders in the name are created
            // too; nothing is created when the path has no directory part.
            var directory = Path.GetDirectoryName(filename);
            if (!string.IsNullOrEmpty(directory))
                Directory.CreateDirectory(directory);

            FullPath = filename;
        }

        public bool LinespaceBetweenLines { get; set; }
        public SavedData Save(IDataSource source, string xDescription = "X", string yDescription = "Y", double xMul = 1)
        {

            // Opening a StreamWriter on a path replaces any existing file.
            using (var writer = new StreamWriter(FullPath))
            {
                writer.WriteLine("#" + xDescription + "\t" + yDescription);
                // The row count follows Xs.Count, so Ys needs at least as many entries.
                for (int i = 0; i < source.Xs.Count; i++)
                {
                    // xMul scales only the written X, e.g. 0.5 with xMul 1000 is written as 500,
                    // and the source itself is unchanged.
                    writer.WriteLine(source.Xs[i] * xMul + "\t" + source.Ys[i]);
                    if (LinespaceBetweenLines)
                        writer.WriteLine();
                }
            }

            return new SavedData(FullPath, Filename);
        }

        public SavedData Save(IDataSource3d source, string xDescription = "X", string yDescription = "Y", string zDescription = "Z")
        {

            using (var writer = new StreamWriter(FullPath))
            {
                writer.WriteLine("#" + xDescription + "\t" + yDescription + "\t" + zDescription);
                // The row count follows Xs.Count, so Ys and Zs need at least as many entries; this
                // overload has no X multiplier.
                for (int i = 0; i < source.Xs.Count; i++)
                {
                    writer.WriteLine(source.Xs[i] + "\t" + source.Ys[i] + "\t" + source.Zs[i]);
                    if (LinespaceBetweenLines)
                        writer.WriteLine();
                }
            }

            return new SavedData(FullPath,Filename);
        }
    }

    public class SavedData : IDataOnDisk
    {
        public string FullPath { get; private set; }
        public string Filename { get; private set; }
        public SavedData(string fullPath, string filename)
        {
            FullPath = fullPath;
            Filename = filename;
        }
    }
}
