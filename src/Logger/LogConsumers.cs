/*
 * Bit flags naming log destinations; All is 31, the sum 1+2+4+8+16 of the five single flags.
 */
using System;

namespace SeltaVel.Core.Logger
{
    [Flags]
    public enum LogConsumers
    {
        None = 0,
        WrittenLog = 1,
        Email = 2,
        UiLog = 4,
        HudPrompt = 8,
        Popups = 16,
        All = 31,
    }
}
