/*
 * Double-buffers a flag: NowTrue and Reset change only a pending value, and IsSet shows what
 * CacheInUpdate last copied.
 */
namespace SeltaVel.Core.Widgets
{
    public class UiBool
    {
        public void Reset() {
            this._temp = false;
        }
        
        public void CacheInUpdate() {
            this._real = this._temp;
        }
        
        public void NowTrue() {
            this._temp = true;
        }
        
        public bool IsSet {
            get {
                return this._real;
            }
        }
        
        private bool _temp;
        
        private bool _real;
    }
}
