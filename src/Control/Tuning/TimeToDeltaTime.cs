/*
 * Values below 0.5 pass through as step sizes. Larger ones are absolute times, replaced by the gap
 * from the previous one, so 10 then 10.02 gives 0.02; the first such value returns false.
 */
namespace SeltaVel.Core.Control.Tuning
{
    public class TimeToDeltaTime
    {
        private float _last = -1;

        public bool Convert(ref float dtOrT)
        {
            if (dtOrT < 0.5)
            {
                return true;
            }

            if (_last > 0)
            {
                var temp = dtOrT - _last;

                _last = dtOrT;
                dtOrT = temp;

                return true;
            }

            _last = dtOrT;

            return false;
        }
    }
}
