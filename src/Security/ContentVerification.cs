/*
 * Checks content files against a stored hash. A subclass computes the runtime hash in
 * CheckRuntime, usually through RunOnObjects, which converts objects to JSON and hashes their
 * concatenation. Verify compares that hash with the one stored in a .hash file in the content
 * directory, and the save methods write the hash from either the files on disk or the runtime
 * state.
 */
using System.IO;
using SeltaVel.Core.FilePermissions;
using Debug = UnityEngine.Debug;


namespace SeltaVel.Core.Security
{
    public abstract class ContentVerification : IContentVerification
    {
        private readonly DirectoryInfo _directory;
        private readonly string _hashName;
        /// <summary>
        /// The names of the files, relative to the directory, whose contents are concatenated in
        /// this order for the disk hash.
        /// </summary>
        private readonly string[] _filenames;

        public abstract string CheckRuntime();

        protected abstract string JsonConvert(object obj);

        protected ContentVerification(DirectoryInfo directory, string hashName, params string[] fileNames)
        {
            _directory = directory;
            // The extension is stripped, so "content.json" becomes "content" and the hash is
            // stored at "content.hash".
            _hashName = Path.GetFileNameWithoutExtension(hashName);
            _filenames = fileNames;
        }

        protected string HashPath => Path.Combine(_directory.FullName, _hashName + ".hash");

        /// <summary>
        /// Each object is converted to JSON by the subclass, then all are hashed together in
        /// argument order.
        /// </summary>
        public string RunOnObjects(params object[] objects)
        {
            var rgstrJson = new string[objects.Length];

            for (var index = 0; index < objects.Length; index++)
            {
                rgstrJson[index] += JsonConvert(objects[index]);
            }

            return RunOnStrings(rgstrJson);
        }

        /// <summary>
        /// The strings are concatenated in order with no separator, so the split between them does
        /// not affect the result.
        /// </summary>
        public string RunOnStrings(params string[] objectsAsJson)
        {
            var text = "";
            foreach (var s in objectsAsJson)
            {
                text += s;
            }

            // NERF RE Haters!
            text += "no noobs allowed";

            // A fixed suffix is appended before the MD5 sum, so the result differs from the MD5 of
            // the concatenation alone.
            var hash = md5functions.Md5Sum(text);

            return hash;
        }

        /// <summary>
        /// The runtime hash is always passed out, even on a mismatch. A missing hash file yields an
        /// empty string rather than an exception.
        /// </summary>
        public bool Verify(out string hashOfWhatIsInRam)
        {
            hashOfWhatIsInRam = CheckRuntime();

            var hashIfToBelive = LoadHash();

            return hashOfWhatIsInRam == hashIfToBelive;
        }

        /// <summary>
        /// Saves to the hash file but does not test it!
        /// </summary>
        public bool SaveHashBasedOnDiskContents(out string hash)
        {
            // The files are hashed in the constructor's order, so reordering the names changes the
            // hash.
            var contents = new string[_filenames.Length];

            for (var i = 0; i < contents.Length; i++)
            {

                var fileName = Path.Combine(_directory.FullName, _filenames[i]);

                if (File.Exists(fileName))
                {
                    contents[i] = File.ReadAllText(fileName);
                }
                else
                {
                    // A single missing file aborts the save without writing anything.
                    hash = "";
                    return false;
                }
            }

            hash = RunOnStrings(contents);

            SaveHash(hash);

            return true;
        }

        /// <summary>
        /// Saves to the hash file but does not test it!
        /// </summary>
        /// <param name="hash"></param>
        /// <returns></returns>
        public bool SaveHashBasedOnRamContents(out string hash)
        {
            // Writes whatever CheckRuntime returns, so it always reports success.
            hash = CheckRuntime();
            SaveHash(hash);
            return true;
        }

        /// <summary>
        /// Reads the whole file as the stored hash, with no trimming.
        /// </summary>
        private string LoadHash()
        {
            var file = HashPath;
            if (File.Exists(file))
            {
                var hash = File.ReadAllText(file);
                return hash;
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Replaces any existing hash file.
        /// </summary>
        public void SaveHash(string hash)
        {
            File.WriteAllText(HashPath, hash);
        }
    }
}
