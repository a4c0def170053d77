/*
 * An IFileSource with no file behind it. It always reports that it exists, has a fixed name, path
 * and modified time, and returns -1 as its alternative id. It loads a freshly constructed T,
 * declines deletion by returning false, and throws NotSupportedException from EnsureExists and
 * SaveData.
 */
using System;
using Newtonsoft.Json;

namespace SeltaVel.Core.FilesAndFolders
{
    public class FakeFileSource : IFileSource
    {
        public bool Fake => true;
        public int GetAlternativeSourceId()
        {
            return -1;
        }

        public void Refresh()
        {
        }

        public bool Exists => true;

        public bool EnsureExists()
        {
                throw new NotSupportedException();
        }

        public string FileName => "Fake";

        public string FilePath => "Fake";

        public DateTime ModifiedTime => new DateTime(2020, 1, 1);

        public bool Delete()
        {
            return false;
        }

        public T LoadData<T>(PreserveReferencesHandling referencesHandling = PreserveReferencesHandling.None)
            where T : class
        {
            // T needs a public parameterless constructor; otherwise Activator throws.
            return Activator.CreateInstance<T>();
        }

        public bool SaveData<T>(T model, Formatting eFormatting = Formatting.None,
            PreserveReferencesHandling referencesHandling = PreserveReferencesHandling.None)
        {
            throw new NotSupportedException();
        }
    }
}
