using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using SeltaVel.Core.Security;
using Xunit;

namespace SeltaVel.Core.Tests.Files
{
    /// <summary>
    /// Content held in memory and saved as parts.json; its hash goes to parts.hash.
    /// </summary>
    public class PartsVerification : ContentVerification
    {
        public List<string> Parts;

        public PartsVerification(DirectoryInfo directory, List<string> parts) : base(directory, "parts.json", "parts.json")
        {
            Parts = parts;
        }

        public override string CheckRuntime() => RunOnObjects(Parts);

        protected override string JsonConvert(object obj) => Newtonsoft.Json.JsonConvert.SerializeObject(obj);
    }

    /// <summary>
    /// Job 3: content verification saves a hash of the content and later checks the content
    /// against it.
    /// </summary>
    public class ContentVerificationTests : FilesWorld
    {
        [Fact]
        public void SavedHashVerifiesTheSameContentAndFailsChangedContent()
        {
            var content = new PartsVerification(new DirectoryInfo(Dir), new List<string> { "hull", "mast" });

            Assert.True(content.SaveHashBasedOnRamContents(out string saved));
            Assert.Equal(saved, File.ReadAllText(Path.Combine(Dir, "parts.hash")));
            Assert.True(content.Verify(out string now));
            Assert.Equal(saved, now);

            content.Parts.Add("cannon");
            Assert.False(content.Verify(out string changed));
            Assert.NotEqual(saved, changed);
        }

        /// <summary>
        /// The hash is the lower-case hex MD5 of the UTF-8 JSON texts joined in order, followed by
        /// the fixed suffix "no noobs allowed"; the file on disk and the same content in memory
        /// therefore give the same hash.
        /// </summary>
        [Fact]
        public void DiskAndMemoryHashesAgreeForTheSameContent()
        {
            var content = new PartsVerification(new DirectoryInfo(Dir), new List<string> { "hull", "mast" });
            File.WriteAllText(Path.Combine(Dir, "parts.json"), "[\"hull\",\"mast\"]");
            string expected;
            using (var md5 = MD5.Create())
            {
                var sb = new StringBuilder();
                foreach (byte b in md5.ComputeHash(Encoding.UTF8.GetBytes("[\"hull\",\"mast\"]no noobs allowed")))
                    sb.Append(b.ToString("x2"));
                expected = sb.ToString();
            }

            Assert.True(content.SaveHashBasedOnDiskContents(out string fromDisk));

            Assert.Equal(expected, fromDisk);
            Assert.Equal(expected, content.CheckRuntime());
            Assert.True(content.Verify(out _));
        }

        [Fact]
        public void MissingContentFileOrHashFileNeverVerifies()
        {
            var content = new PartsVerification(new DirectoryInfo(Dir), new List<string> { "hull" });

            Assert.False(content.SaveHashBasedOnDiskContents(out string hash));
            Assert.Equal("", hash);
            Assert.False(File.Exists(Path.Combine(Dir, "parts.hash")));
            Assert.False(content.Verify(out _));
        }
    }
}
