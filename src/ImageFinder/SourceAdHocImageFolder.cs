/*
 * Builds an image catalogue by walking a folder tree for PNG and JPG files whose names contain
 * '#'. Each file is registered under every tag found in its name. One ImageMod per file is shared
 * across those tags, and it yields nothing until its importer is ready. The caller sets the
 * personal flag, and any number of these folders may be registered.
 */
using SeltaVel.Core.ResourceAccess.Async.Textures;
using System.IO;

namespace SeltaVel.Core.ImageFinder
{
    public class SourceAdHocImageFolder : SourceCommon<IImage>, IImageSource
    {
        public override bool IsPersonal { get; }
        public override bool IsSingleton => false;

        public SourceAdHocImageFolder(string pathToDir, bool personal)
        {
            IsPersonal = personal;

            DirectoryInfo dirInfo = new DirectoryInfo(pathToDir);

            DoDir(dirInfo);
        }

        private void DoDir(DirectoryInfo dir)
        {
            // A missing folder adds nothing and raises no error.
            if (dir.Exists)
            {
                AddPotentialFiles(dir, dir.GetFiles("*#*.png"));
                AddPotentialFiles(dir, dir.GetFiles("*#*.jpg"));

                foreach (var info in dir.EnumerateDirectories())
                {
                    // The recursion reaches subfolders at every depth.
                    DoDir(info);
                }
            }
        }

        private void AddPotentialFiles(DirectoryInfo dir, FileInfo[] files)
        {
            foreach (FileInfo t in files)
            {
                // A file named "ship #Jet#Prop.png" gives "#Jet" and "#Prop", which AddItem stores
                // as "Jet" and "Prop".
                string[] hashes = RegexName(t.Name);

                if (hashes == null || hashes.Length == 0)
                {
                    continue;
                }

                string fullNamePath = t.FullName;

                ImageMod imageRes = new ImageMod(new TexImportExternalDelayed(fullNamePath));

                foreach (string hash in hashes)
                {
                    AddItem(hash, imageRes);
                }
            }
        }
    }
}
