/*
 * In debug builds, floods the log with numbered error messages. Each message is raised from ten
 * extra nested calls, so its stack trace has some depth.
 */
using SeltaVel.Core.Help;


namespace SeltaVel.Core.Logger
{
    public class LogSpammer
    {
        private int _logSpamIndex = 0;

        public void SpamTheLog(int errorsToMake = 10)
        {
            // Outside debug builds this does nothing.
            if (Aux.IsDebugBuild())
            {
                for (int i = 0; i < errorsToMake; i++)
                {
                    DoALog();
                }
            }
        }


        void DoALog()
        {
            NestStackTrace(10);
        }

        void NestStackTrace(int levelsToGo)
        {
            if (levelsToGo > 0)
            {
                NestStackTrace(levelsToGo - 1);
            }
            else
            {
                AdvLogger.LogError($"Log spammer message index {_logSpamIndex++}", LogOptions.StackTrace);
                AdvLogger.WorryingLogs++;
            }
        }
    }
}
