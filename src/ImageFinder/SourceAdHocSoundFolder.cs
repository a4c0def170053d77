/*
 * Builds a sound catalogue by walking a folder tree for WAV and OGG files whose names contain '#'.
 * Each file is registered under every tag in its name, as one SoundOnDisk shared across those
 * tags. The importer is given the audio type that matches the pattern that found the file. The
 * caller sets the personal flag, and any number of these folders may be registered.
 */
using SeltaVel.Core.ResourceAccess.Async.Sounds;
using System.IO;
using UnityEngine;

namespace SeltaVel.Core.ImageFinder
{
    public class SourceAdHocSoundFolder : SourceCommon<ISound>, ISoundSource
    {
        public override bool IsPersonal { get; }
        public override bool IsSingleton => false;

        public SourceAdHocSoundFolder(string pathToDir, bool personal)
        {
            IsPersonal = personal;

            DirectoryInfo dirInfo = new DirectoryInfo(pathToDir);

            if (dirInfo.Exists)
            {
                 // Each pattern walks the whole tree on its own, so a tree is searched twice, once
                 // per format.
                 SearchDirectories(dirInfo, "*#*.wav", AudioType.WAV);
                 SearchDirectories(dirInfo, "*#*.ogg", AudioType.OGGVORBIS);
            }
        }

        private void SearchDirectories(DirectoryInfo root, string searchPattern, AudioType type)
        {
            if (root.Exists)
            {
                AddPotentialFiles(root.GetFiles(searchPattern), type);

                foreach (var info in root.GetDirectories())
                {
                    SearchDirectories(info, searchPattern, type);
                }
            } 
        }

        private void AddPotentialFiles(FileInfo[] files, AudioType type)
        {
            foreach (FileInfo t in files)
            {
                // Names that contain ".meta" anywhere are skipped before their tags are read.
                if (t.Name.Contains(".meta")) continue; 
                
                // Tags come from SourceCommon.RegexName; a name whose only '#' comes right before
                // the extension gives only "#".
                string[] hashes = RegexName(t.Name);

                if (hashes == null || hashes.Length == 0)
                {
                    continue;
                }

                string fullNamePath = t.FullName;

                // The AudioType comes from the search pattern, not from the file contents.
                SoundOnDisk soundRes = new SoundOnDisk(new SoundImportExternalDelayed(fullNamePath, type));

                foreach (string hash in hashes)
                {
                    AddItem(hash, soundRes);
                }
            }
        }
        
        
    }
}
