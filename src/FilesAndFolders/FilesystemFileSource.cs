/*
 * Treats one file on disk as a source that loads and saves JSON-serialized objects, optionally
 * stored inside a zip archive. The FileInfo is built once in the constructor, and its cached state
 * backs Exists and ModifiedTime until Refresh is called; SaveData refreshes it after writing.
 * Loading reads either the first zip entry or the whole file as text and deserializes it with
 * automatic type names and a custom binder. Saving serializes with the same type-name mode and
 * hands the text to a temporary-file saving routine.
 */
using System;
using System.IO;
using SeltaVel.Core.JsonPlus;
using SeltaVel.Core.Logger;
using System.IO.Compression;
using System.Linq;
using SeltaVel.Core.Constants;
using Newtonsoft.Json;

namespace SeltaVel.Core.FilesAndFolders
{
    public sealed class FilesystemFileSource : IFileSource
    {
        private readonly FileInfo _file;
        /// <summary>
        /// Chooses zip reading in LoadData and is passed on to the save routine, so the same flag
        /// should be used for every load and save of one path.
        /// </summary>
        private readonly bool _compressFile;

        public FilesystemFileSource(string filePath, bool compressFile = false)
        {
            _compressFile = compressFile;
            _file = new FileInfo(filePath);
            FileName = _file.Name;
        }

        public bool Fake => false;
        /// <summary>
        /// Always returns -1.
        /// </summary>
        public int GetAlternativeSourceId()
        {
            return -1;
        }

        public void Refresh()
        {
            _file.Refresh();
        }

        public bool Exists => _file.Exists;

        /// <summary>
        /// Returns true only when it wrote a new empty file, and false when the file was already
        /// reported as existing.
        /// </summary>
        public bool EnsureExists()
        {
            if (!Exists)
            {
                File.WriteAllText(_file.FullName, "");
                return true;
            }

            return false;
        }

        public string FileName { get; private set; }

        public bool Delete()
        {
            // Returns false instead of throwing when there is nothing to delete.
            if (!Exists) return false;
            _file.Delete();
            return true;
        }

        public T LoadData<T>(PreserveReferencesHandling referencesHandling = PreserveReferencesHandling.None) where T: class
        {
            if (!Exists) throw new InvalidOperationException($"Can't load file that does not exist! ({_file.FullName})");
            var settings = new JsonSerializerSettings();
            settings.Converters = JsonPlus.Converters.JsonConverters.Converters;
            settings.TypeNameHandling = TypeNameHandling.Auto;
            settings.SerializationBinder = JsonPlus.SaveTypesBinder.Instance;
            // The referencesHandling value should match the one used when the file was saved, so
            // that reference markers are read back.
            settings.PreserveReferencesHandling = referencesHandling;


            if (_compressFile)
            {
                using (ZipArchive archive = ZipFile.OpenRead(_file.FullName))
                {
                    // Only the first entry is read, and an archive with no entries makes First
                    // throw.
                    var entry = archive.Entries.First();
                    using (Stream stream = entry.Open())
                    {
                        using (StreamReader reader = new StreamReader(stream))
                        {
                            var text = reader.ReadToEnd();
                            var model = JsonConvert.DeserializeObject<T>(text, settings);
                            return model;
                        }
                    }
                }
            }

            return JsonConvert.DeserializeObject<T>(File.ReadAllText(_file.FullName), settings);

        }

        public bool SaveData<T>(T model, Formatting eFormat = Formatting.None, PreserveReferencesHandling referenceHandling = PreserveReferencesHandling.None)
        {
            string text = "";
            try
            {
                text = JsonPlus.Helper.Write(model, TypeNameHandling.Auto, eFormat, referenceHandling);
            }
            catch (Exception e)
            {
                // Serialization failure returns false before any file is touched.
                AdvLogger.LogException($"Failed to serialize the data (type {model.GetType()}) to text in order to save it. Aborting. Your primary file and backup file are unaffected", e, LogOptions._FullHandling);
                return false;
            }

            var result = new FileSaveLogic.SavingLogic().SaveUsingATemporaryFile(_file.FullName, text, _compressFile);

            // FileInfo caches its state, so this refresh lets Exists and ModifiedTime reflect the
            // file that was just written.
            _file.Refresh();

            // Under unit testing a failed save throws, so a test fails instead of getting false.
            if (Constants.Get.IsUnitTesting)
            {
                if (result != FileSaveLogic.Outcome.Saved)
                {
                    throw new Exception("Failed");
                }
            }

            return result == FileSaveLogic.Outcome.Saved;
        }

        public string FilePath
        {
            get { return _file.FullName; }
        }

        public DateTime ModifiedTime => _file.LastWriteTime;

        /// <summary>
        /// Passes only the path, so the compression flag and the serializer settings used by
        /// LoadData do not apply here.
        /// </summary>
        public T LoadJson<T>()
        {
            return Helper.Convert<T>(FilePath);
        }

        public void SaveJson(object thing)
        {
            Helper.Write(FilePath, thing);
        }
    }
}
