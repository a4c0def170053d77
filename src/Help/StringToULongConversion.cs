namespace SeltaVel.Core.Help
{
    public class StringToULongConversion
    {
        public ulong Number { get; set; }

        // if the text box contains "3a" result will be false, and 0
        public bool Success { get; set; }

        /// <summary>
        /// Returns failValue whenever parsing failed, so callers can keep their previous value.
        /// </summary>
        public ulong ReturnIfSuccess(ulong failValue)
        {
            if (Success)
                return Number;
            return failValue;
        }
    }
}
