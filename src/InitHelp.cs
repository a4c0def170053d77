/*
 * Initialises the shared constants with a fixed game title and the user's personal documents
 * folder. It either passes the full streaming folder path or passes an empty one.
 */
using System;

namespace SeltaVel.Core
{
    public class InitHelp
    {
        public InitHelp CallGetDotInitialise()
        {
            Constants.Get.Initialise("From the Depths", Environment.GetFolderPath(Environment.SpecialFolder.Personal), Help.SolutionPaths.StreamingFolder(Help.StreamingFolderLocations.All));
            // Returns itself so a call can be chained onto the object that teardown returns.
            return this;
        }

        public InitHelp CallGetDotInitialiseWithoutStreamingFolder()
        {
            Constants.Get.Initialise("From the Depths", Environment.GetFolderPath(Environment.SpecialFolder.Personal), "");
            return this;
        }
    }
}
