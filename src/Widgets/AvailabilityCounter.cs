/*
 * Counts used units against available ones; HasCapacity reserves i units only when they fit.
 */
namespace SeltaVel.Core.Widgets
{
    public class AvailabilityCounter
    {
        public uint Available { get; set; }
        
        public uint Used { get; set; }
        
        public bool IsFull {
            get {
                return this.Available <= this.Used;
            }
        }
        
        public bool IsExceeded {
            get {
                return this.Available < this.Used;
            }
        }
        
        public bool HasCapacity(uint i) {
            // With Available 5 and Used 3, i = 2 succeeds and fills the counter, while i = 3
            // returns false and leaves Used unchanged.
            if (this.Available >= this.Used + i) {
                this.Used += i;
                return true;
            }
            return false;
        }
    }
}
