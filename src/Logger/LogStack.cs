/*
 * A fixed-size ring buffer gives each log an increasing id and lets each consumer read forward
 * from its own cursor.
 */
namespace SeltaVel.Core.Logger
{
    public class LogStack
    {
        private readonly ulong _logStackSize;
        private readonly Log[] _logs;

        private ulong _nextLogId = 0;

        public LogStack(ulong stackSize)
        {
            _logStackSize = stackSize;
            _logs = new Log[_logStackSize];
        }

        public void NewLog(Log log)
        {
            log.LogId = _nextLogId;
            _logs[Mod(_nextLogId)] = log;
            _nextLogId++;
        }

        ulong Mod(ulong id)
        {
            return id % _logStackSize;
        }

        public void ProcessConsumer(ILogConsumer consumer)
        {
            while (true)
            {
                ulong nextIndex = consumer.NextIdToProcess;
                if (_nextLogId > nextIndex)
                {
                    // The slot still holds this id if no more than stackSize logs were ever added,
                    // or if the id is among the last stackSize. Otherwise it was overwritten and
                    // is skipped. For example, with size 4 and ids 0 to 5 stored, a cursor at 1 is
                    // skipped and one at 2 reads slot 2.
                    if (_nextLogId <= _logStackSize || nextIndex >= _nextLogId - _logStackSize)
                    {
                        var log = _logs[Mod(nextIndex)];

                        // A false return ends this pass without advancing, so the same log is
                        // retried next time.
                        if (!consumer.TryProcessLog(log))
                        {
                            return;
                        }

                        consumer.NextIdToProcess++;
                        continue;
                    }
                    consumer.NextIdToProcess++;
                    continue;
                }
                break;
            }
        }
    }
}
