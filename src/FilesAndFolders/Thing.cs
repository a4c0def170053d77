/*
 * Holds one T that is read from and written to an IFileSource, with Data settable in between.
 */
using System;

namespace SeltaVel.Core.FilesAndFolders
{
    public class Thing<T> where T : class, new()
    {
        private readonly IFileSource _source;

        public T Data { get; set; }

        public bool FileExists => _source != null && _source.Exists;
        
        public Thing(IFileSource source)
        {
            _source = source;
        }

        public void Save()
        {
            // With no source, Save does nothing; otherwise Data is written with indented
            // formatting.
            if (_source != null)
            {
                _source.SaveData(Data, Newtonsoft.Json.Formatting.Indented);
            }
        }

        /// <summary>
        /// Load always leaves Data non-null: a null source, a missing file, a null result or any
        /// exception during loading each fall back to new T(), and the exception is logged to the
        /// Unity console.
        /// </summary>
        public void Load()
        {
            if (FileExists)
            {
                try
                {
                    Data = _source.LoadData<T>();
                    //if the file loads but it has loaded nothing, then make sure it has set up properly
                    if (Data == null)
                    {
                        Data = new T();
                    }
                }
                catch (Exception e)
                {
                    UnityEngine.Debug.LogError(e);
                    Data = new T();
                }
            }
            else
            {
                Data = new T();
            }
        }
    }
}
