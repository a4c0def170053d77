/*
 * Backward difference of successive samples; the first sample after creation or Reset only stores
 * the value and returns false. For example, 2 then 3 with dt 0.5 gives 2.
 */
namespace SeltaVel.Core.Control.Tuning
{
    public class Differentiator
    {
        private bool _ready = false;
        private float _lastX = -1;

        public bool Now(float x, float dt, out float differential)
        {
            if (_ready)
            {
                differential = (x - _lastX) / dt;
                _lastX = x;

                return true;
            }

            differential = 0;
            _lastX = x;

            _ready = true;

            return false;
        }

        public void Reset()
        {
            _ready = false;
            _lastX = -1;
        }
    }
}
