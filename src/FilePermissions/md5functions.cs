using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace SeltaVel.Core.FilePermissions
{
    /// <summary>
    /// MD5 checksums as lower-case hex (32 characters), of text (UTF-8 bytes) or of a file's bytes.
    /// </summary>
    public static class md5functions
    {
        public static string Md5Sum(string strToEncrypt)
        {
            using (var md5 = MD5.Create())
            {
                return ToHex(md5.ComputeHash(Encoding.UTF8.GetBytes(strToEncrypt)));
            }
        }

        /// <summary>
        /// Reads the stream from its current position to the end. The caller closes it.
        /// </summary>
        public static string Md5SumOnFile(FileStream fileStream)
        {
            using (var md5 = MD5.Create())
            {
                return ToHex(md5.ComputeHash(fileStream));
            }
        }

        private static string ToHex(byte[] hash)
        {
            var sb = new StringBuilder(hash.Length * 2);
            foreach (var b in hash)
            {
                sb.Append(b.ToString("x2"));
            }

            return sb.ToString();
        }
    }
}
