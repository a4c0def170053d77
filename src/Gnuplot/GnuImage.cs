/*
 * Names an image file and its format for GnuImagePlot. The constructor throws if the file does not
 * exist, so a GnuImage always refers to a file that was present when it was built.
 */
using System;
using System.IO;

namespace SeltaVel.Core.Gnuplot
{
    public class GnuImage
    {
        public GnuImageFileType FileType { get; private set; }
        public string FileName {get; private set; }

        public GnuImage(string filename, GnuImageFileType fileType)
        {
            FileType = fileType;
            FileName = filename;
            var fileInfo = new FileInfo(FileName);

            if (!fileInfo.Exists)
            {
                throw new Exception("Cannot find the file you want to plot");
            }
        }

        /// <summary>
        /// Formatting writes these names into gnuplot's filetype option as they stand.
        /// </summary>
        public enum GnuImageFileType
        {
            png,
            jpg
        }
    }
}
