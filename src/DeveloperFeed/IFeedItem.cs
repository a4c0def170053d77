/*
 * A feed item identified by GUID and version, with a settable state.
 */
using System;

namespace SeltaVel.Core.DeveloperFeed
{
    public interface IFeedItem
    {
        Guid ItemGuid { get; }

        int ItemVersion { get; }

        ItemState State { get; set; }
    }
}
