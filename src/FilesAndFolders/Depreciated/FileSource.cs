/*
 * Wraps one file path, reporting whether the file exists, computing and caching its MD5 hash as
 * lowercase hex, and reading or writing the whole file as JSON.
 */
namespace SeltaVel.Core.FilesAndFolders.Depreciated
{
    using JsonPlus;
    using Newtonsoft.Json;
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Security.Cryptography;

    public class FileSource : IFileSource
    {
        /// <summary>
        /// ChangeExtension with null drops the extension but keeps the directory, so a path ending
        /// in save.json becomes one ending in save.
        /// </summary>
        [JsonIgnore]
        public string FullPathFileNameNoExtension => Path.ChangeExtension(FullPathFileNameAndExtension, null);

        [JsonProperty]
        public string FullPathFileNameAndExtension { get; private set; }

        [JsonProperty]
        public FileHash HashOfThisFile { get; private set; }

        public bool Exists => File.Exists(FullPathFileNameAndExtension);

        public FileSource(string fullPathFileNameAndExtension)
        {
            FullPathFileNameAndExtension = fullPathFileNameAndExtension;
        }

        public FileHash CalculateMd5()
        {
            HashOfThisFile = CalcMd5(FullPathFileNameAndExtension);
            return HashOfThisFile;
        }

        /// <summary>
        /// Returns the cached hash once one exists, even if the file has changed since;
        /// CalculateMd5 forces a fresh read.
        /// </summary>
        public FileHash GetOrCalculateMd5()
        {
            if (HashOfThisFile == null)
            {
                return CalculateMd5();
            }
            else
            {
                return HashOfThisFile;
            }
        }

        public static FileHash CalcMd5(string filename)
        {
            var stopwatch = new Stopwatch();
            stopwatch.Start();

            using (var md5 = MD5.Create())
            {
                // FileShare.ReadWrite lets the file be hashed while other handles keep it open for
                // writing; it is read through a 4 MB buffer.
                using (var stream = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1024 * 1024 * 4))
                {
                    // Hash bytes become dash-free lowercase hex, so bytes AB 01 give ab01.
                    FileHash Result = new FileHash(BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", "").ToLower());
                    stopwatch.Stop();
                    Console.WriteLine("Hashing took " + stopwatch.ElapsedMilliseconds + "ms");
                    return Result;
                }
            }
        }

        public T LoadJson<T>()

        {
            var json = File.ReadAllText(FullPathFileNameAndExtension);

            return JsonConvert.DeserializeObject<T>(json);
        }

        public void SaveJson(object thing)
        {
            var json = JsonConvert.SerializeObject(thing, Formatting.Indented);

            File.WriteAllText(FullPathFileNameAndExtension, json);
        }
    }
}
