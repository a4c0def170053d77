/*
 * Holds a blueprint's block arrays, its alive count and its data text.
 */
using SeltaVel.Core.Types;

namespace SeltaVel.Core.Blueprints
{
    public class BlueprintBlockInfo
    {
        public int[] BlockIds { get; set; }
        public Vector3i[] BLP { get; set; }
        public int[] BLR { get; set; }
        public string[] BlockStringData { get; set; }
        public int[] BlockStringDataIds { get; set; }
        public int AliveBlockCount { get; set; }

        public string Data { get; set; }

        /// <summary>
        /// Counts the BlockIds entries and gives 0 when the array is null; AliveBlockCount is
        /// stored on its own and is not derived here.
        /// </summary>
        public int BlockCount
        {
            get { return (BlockIds != null) ? BlockIds.Length : 0; }
        }
    }
}
