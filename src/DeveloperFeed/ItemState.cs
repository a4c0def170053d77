/*
 * These are flags, so Dismissed, OutOfDate and WrongVersion can combine. Okay is zero, meaning
 * none of them is set.
 */
using System;

namespace SeltaVel.Core.DeveloperFeed
{
    [Flags]
    public enum ItemState
    {
        Okay,
        Dismissed = 1,
        OutOfDate = 2,
        WrongVersion = 4
    }
}
