using SeltaVel.Core.Threading.Callbacks;

namespace SeltaVel.Core.AssetReadWrite.Obj
{
    /// <summary>
    /// Pushes a chunk's lists into its Unity mesh on the main thread. One per chunk, enqueued again
    /// after each change.
    /// </summary>
    public class MeshUpdateCallback : Callback<SafeMeshChunk>
    {
        public MeshUpdateCallback(SafeMeshChunk chunk) : base(chunk)
        {
        }

        public override void Do()
        {
            _obj.Do();
        }
    }
}
