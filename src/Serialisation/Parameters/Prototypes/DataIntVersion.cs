/*
 * Picks the creator for an int version: an exact key wins, otherwise the closest key below the
 * version, and keys above it are never chosen. With creators for 1, 3 and 7, version 5 gets 3 and
 * version 7 gets 7. Version 0 finds none, so the method returns false with a null creator.
 */
using System;

namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
    public class DataIntVersion : Data<int>
    {
        public override bool FindBestCreator(int version, out Action bestCreator)
        {
            bestCreator = null;

            int bestDifferenceSoFar = int.MaxValue;

            foreach (var pair in this.Creators)
            {
                if (pair.Key == version)
                {
                    bestCreator = pair.Value;
                    return true;
                }

                if (pair.Key < version)
                {
                    var difference = Math.Abs(version - pair.Key);
                    if (difference >= bestDifferenceSoFar)
                    {
                        continue;
                    }

                    bestDifferenceSoFar = difference;
                    bestCreator         = pair.Value;
                }
            }

            return bestDifferenceSoFar < int.MaxValue;
        }
    }
}
