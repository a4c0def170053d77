/*
 * Serialisable root of the master record, mapping each verification Guid to its MasterResult.
 */
using System;
using System.Collections.Generic;

namespace Requirements.IntegrationTests.GlobalDatabase
{
    public class SavedData
    {
        public Dictionary<Guid,MasterResult> MasterResults { get; set; } = new Dictionary<Guid, MasterResult>();
    }
}
