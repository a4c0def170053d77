/*
 * Saves, loads, checks and copies files in one directory, each file named by passing a code's
 * ToString through EncoderFunction. Save converts the input with ConversionFunction before
 * SaveFunction writes it, while Load hands the path to LoadFunction. All four delegates must be
 * assigned before these calls.
 */
using System;
using System.IO;
using SeltaVel.Core.Logger;
namespace SeltaVel.Core.FilesAndFolders
{
    public class FileManager<Tcode, TTypeIn, TTypeToSave>
        : IFileManager<Tcode, TTypeIn, TTypeToSave>
    {
        private string _directory;

        public Func<string, string> EncoderFunction { get; set; }
        public Func<TTypeIn, TTypeToSave> ConversionFunction { get; set; }
        public Action<TTypeToSave, string> SaveFunction { get; set; }
        public Func<string, TTypeIn> LoadFunction { get; set; }

        public FileManager(string directory)
        {
            _directory = directory;
            // The constructor creates the directory so later calls can assume it exists.
            if(!Directory.Exists(_directory)) Directory.CreateDirectory(_directory);
        }

        public void Save(Tcode code, TTypeIn toSave)
        {
            string fileName = Path.Combine(_directory, EncoderFunction(code.ToString()));
            TTypeToSave convertedBlueprintData = ConversionFunction(toSave);

            SaveFunction(convertedBlueprintData, fileName); 
        } 

        public TTypeIn Load(Tcode code)   
        {
            string fileName = Path.Combine(_directory, EncoderFunction(code.ToString()));
            return LoadFunction(fileName);
        }

        public bool Exists(Tcode code)
        {
            string fileName = Path.Combine(_directory, EncoderFunction(code.ToString()));
            return File.Exists(fileName);
        }

        public void CopyFiles(string newDirectory)
        {
            if(!Directory.Exists(newDirectory)) Directory.CreateDirectory(newDirectory);
            FileInfo[] outputFilesInDirectory = GetAllFilesInDirectory(_directory);
            AdvLogger.LogInfo($"{outputFilesInDirectory.Length} blueprint files found to copy");
            foreach (var outputFile in outputFilesInDirectory)
            {
                // Existing files with the same name in newDirectory are overwritten.
                outputFile.CopyTo(Path.Combine(newDirectory, outputFile.Name), true);
            }
        }

        private FileInfo[] GetAllFilesInDirectory(string directory)
        {
            DirectoryInfo oldDir = new DirectoryInfo(directory);
            // The encoder also builds the search pattern. If it turns "7" into "7.bp", then "*"
            // becomes "*.bp", so only files named in that shape are listed, copied or cleared.
            FileInfo[] outputFilesInDirectory = oldDir.GetFiles(EncoderFunction("*"));
            return outputFilesInDirectory;
        }

        public void ClearAllYourOwnFiles()
        {
            ClearAll(_directory);
        }

        /// <summary>
        /// Deletes only files matching the encoder pattern; the directory must exist, since
        /// DirectoryInfo.GetFiles throws otherwise.
        /// </summary>
        public void ClearAll(string directory)
        {
            FileInfo[] outputFilesInDirectory = GetAllFilesInDirectory(directory);
            foreach (var fileInfo in outputFilesInDirectory)
            {
                fileInfo.Delete();
            }
        }
    }
}
