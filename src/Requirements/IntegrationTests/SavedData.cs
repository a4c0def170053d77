using System;
using System.Collections.Generic;
using SeltaVel.Core.Logger;
using SeltaVel.Core.JsonPlus;
using Newtonsoft.Json;

namespace Requirements.IntegrationTests
{
    /// <summary>
    /// This is what we store in the json file.
    /// </summary>
    public class SavedData
    {
        /// <summary>
        /// Keyed by step Guid, so each step keeps one entry and a newer result replaces the older
        /// one.
        /// </summary>
        [JsonProperty]
        public Dictionary<Guid,TestResult> Results { get; set; } = new Dictionary<Guid, TestResult>();

        ///Every computer saves it's own results seperated by author.
        /// 
        ///The result itself is comprised of
        /// 
        ///-Did the test pass?
        ///-When was the test conducted?
        ///-What version was the test conducted for?
        ///-What computer did it?

        [JsonProperty]
        public string AuthorReadableName { get; set; }
        [JsonProperty]
        public Guid AuthorId { get; set; }

        //Constructing from deserializion.
        [JsonConstructor]
        public SavedData()
        {
        }

        /// <summary>
        /// Used if no file is present and we need to blank out the data.
        /// </summary>
        public SavedData(Guid authorId, string authorName)
        {
            // Results starts empty. The database constructor saves this straight after.
            AuthorId = authorId;
            AuthorReadableName = authorName;
        }
    }
}
