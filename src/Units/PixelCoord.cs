/*
 * Stores a possibly fractional pixel position as zero-based indices counted from the bottom-left
 * corner, together with the size of the image it belongs to. The constructor normalises input
 * given from any corner and in one- or zero-based indexing. The read-only properties convert back
 * to one-based or top-origin forms using ImageHeight. Sums and differences keep the first
 * operand's image size, and Round changes the stored values in place.
 */
using Newtonsoft.Json;

namespace SeltaVel.Core.Units {
    public struct PixelCoord {

        [JsonProperty]
        public double HorizontalFromLeftZeroIndex { get; private set; }
        
        [JsonProperty]
        public double VerticalFromBottomZeroIndex { get; private set; }
        
        [JsonIgnore]
        public double HorizontalFromLeftOneIndex => HorizontalFromLeftZeroIndex + 1;

        [JsonIgnore]
        public double VerticalFromBottomOneIndex => VerticalFromBottomZeroIndex + 1;
        
        /// <summary>
        /// Flips the vertical axis: in a 100-row image, row 0 from the bottom is row 99 from the
        /// top.
        /// </summary>
        [JsonIgnore]
        public double VerticalFromTopZeroIndex => ImageHeight - VerticalFromBottomZeroIndex - 1;
        
        [JsonIgnore]
        public double VerticalFromTopOneIndex => VerticalFromTopZeroIndex + 1;
        
        
        [JsonProperty]
        public int ImageWidth { get; private set; }
        
        [JsonProperty]
        public int ImageHeight { get; private set; }

        public PixelCoord(double horizontal, double vertical,int imageWidth, int imageHeight, PixelCoordSpace space, Index index) : this() {

            // Shifts one-based input first so that every branch below works with zero-based
            // values.
            if (index == Index.OneIndex) {
                horizontal--;
                vertical--;
            }

            ImageHeight = imageHeight;
            ImageWidth = imageWidth;
            
            // A PixelCoordSpace matched by none of the branches leaves both positions at 0 from :
            // this().
            if (space == PixelCoordSpace.FromBottomLeft) {
                HorizontalFromLeftZeroIndex = horizontal;
                VerticalFromBottomZeroIndex = vertical;
            } else if (space == PixelCoordSpace.FromTopLeft) {
                HorizontalFromLeftZeroIndex = horizontal;
                // For a 100-row image, one-based top row 1 becomes 0 after the shift, then 100 − 0
                // − 1 = 99 from the bottom.
                VerticalFromBottomZeroIndex = imageHeight - vertical - 1;
            }
            else if (space == PixelCoordSpace.FromTopRight) {
                // Mirrors the horizontal axis the same way: in a 640-pixel-wide image, column 0
                // from the right is column 639 from the left.
                HorizontalFromLeftZeroIndex = imageWidth - horizontal - 1;
                VerticalFromBottomZeroIndex = imageHeight - vertical - 1;
                
            }
            else if (space == PixelCoordSpace.FromBottomRight) {
                VerticalFromBottomZeroIndex = vertical;
                HorizontalFromLeftZeroIndex = imageWidth - horizontal - 1;
                
            }
        }

        /// <summary>
        /// Math.Round uses banker's rounding by default, so 2.5 becomes 2 and 3.5 becomes 4.
        /// Because the struct changes in place, calling this on a copy leaves the original
        /// untouched.
        /// </summary>
        public void Round()
        {
            HorizontalFromLeftZeroIndex = System.Math.Round(HorizontalFromLeftZeroIndex);
            VerticalFromBottomZeroIndex = System.Math.Round(VerticalFromBottomZeroIndex);
        }
        
        public bool BoundedBy(PixelCoord tl, PixelCoord br, int extraSize = 0) {

            // The bounds are strict. Left and top come from tl, right and bottom come from br, and
            // extraSize widens all four sides. A point exactly on an edge counts as outside when
            // extraSize is 0.
            if (HorizontalFromLeftZeroIndex > tl.HorizontalFromLeftZeroIndex - extraSize && HorizontalFromLeftZeroIndex < br.HorizontalFromLeftZeroIndex + extraSize) {
                if (VerticalFromBottomZeroIndex > br.VerticalFromBottomZeroIndex - extraSize && VerticalFromBottomZeroIndex < tl.VerticalFromBottomZeroIndex + extraSize) {
                    return true;
                }
            }

            return false;
        }

        public static PixelCoord operator -(PixelCoord a, PixelCoord b) {

            // Rebuilds the result as zero-based bottom-left coordinates using only a's ImageWidth
            // and ImageHeight; b's image size is ignored.
            return new PixelCoord(a.HorizontalFromLeftZeroIndex - b.HorizontalFromLeftZeroIndex,
                a.VerticalFromBottomZeroIndex - b.VerticalFromBottomZeroIndex,
                a.ImageWidth,
                a.ImageHeight,
                PixelCoordSpace.FromBottomLeft,
                Index.ZeroIndex);
        }
        
        public static PixelCoord operator +(PixelCoord a, PixelCoord b) {

            return new PixelCoord(a.HorizontalFromLeftZeroIndex + b.HorizontalFromLeftZeroIndex,
                a.VerticalFromBottomZeroIndex + b.VerticalFromBottomZeroIndex,
                a.ImageWidth,
                a.ImageHeight,
                PixelCoordSpace.FromBottomLeft,
                Index.ZeroIndex);
        }

        /// <summary>
        /// Pythagorean theorem.
        /// </summary>
        public double DistanceFrom(PixelCoord p) {
            // Gives the Euclidean distance in pixels between the two stored positions; for
            // example, (0,0) to (3,4) gives 5.
            return (System.Math.Sqrt(System.Math.Pow(HorizontalFromLeftZeroIndex - p.HorizontalFromLeftZeroIndex, 2) + System.Math.Pow(VerticalFromBottomZeroIndex - p.VerticalFromBottomZeroIndex, 2)));
        }
    }
}
