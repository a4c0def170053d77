/*
 * Bit flags for how a log is handled; the underscored members are preset combinations of the
 * single flags.
 */
using System;

namespace SeltaVel.Core.Logger
{
    [Flags]
    public enum LogOptions
    {
        None = 0,
        Popup = 1,
        PopupDev = 2,
        Email = 4,
        StackTrace = 8,
        FailTesting = 16,
        Hud = 32,
        HudDev = 64,
        OnlyInDeveloperLog = 128,
        EmailHistory = 256,
        _AlertDevInGame = 26, // combined
        _AlertDevInGameOnHudOnly = 88, // combined
        _AlertDevAndCustomerInGame = 25, // combined
        _AlertDevAndCustomerInGameHudOnly = 56, // combined
        _AlertDevInGameAndEmail = 30, // combined
        /// <summary>
        /// 29 = 16+8+4+1, which is FailTesting, StackTrace, Email and Popup.
        /// </summary>
        _FullHandling = 29, // combined
    }
}
