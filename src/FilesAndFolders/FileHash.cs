/*
 * Holds a hash string unchanged and returns it from ToString.
 */
namespace SeltaVel.Core.FilesAndFolders
{
    public class FileHash
    {
        public readonly string Hash;

        public FileHash(string hash)
        {
            Hash = hash;
        }

        public override string ToString()
        {
            return Hash;
        }
    }
}
