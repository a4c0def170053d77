/*
 * Double-buffers a value: NowThis and Reset, which writes default(T), change only a pending copy,
 * and Current shows what CacheInUpdate last copied.
 */
namespace SeltaVel.Core.Widgets
{
    public class UiCache<T>
    {
        public void Reset() {
            this._temp = default(T);
        }
        
        public void CacheInUpdate() {
            this._real = this._temp;
        }
        
        public void NowThis(T newValue) {
            this._temp = newValue;
        }
        
        public T Current {
            get {
                return this._real;
            }
        }
        
        private T _temp;
        
        private T _real;
    }
}
