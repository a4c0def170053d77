/*
 * Times code sections with a stopwatch started at construction; each Finished logs the
 * milliseconds since the start or the previous Finished, then restarts, so successive calls time
 * successive sections. With useIt false nothing is timed or logged.
 */
using SeltaVel.Core.Logger;

namespace SeltaVel.Core.Widgets
{
    public class CodeTimer
    {
        private readonly bool  _useIt         = true;

        private System.Diagnostics.Stopwatch _watch = new System.Diagnostics.Stopwatch();

        public CodeTimer(bool useIt = true)
        {
            _useIt = useIt;

            if (_useIt)
                _watch.Start();
        }
            
        public void Finished(string codeName)
        {
            if(_useIt)
            {
                var milliseconds = _watch.ElapsedMilliseconds;
                AdvLogger.LogInfo($"{codeName} took {milliseconds} milliseconds", LogOptions.None);
                _watch.Restart();
            }
        }
    }
}
