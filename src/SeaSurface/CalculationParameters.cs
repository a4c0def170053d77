/*
 * Holds what a water-height query needs (wave settings, the parent's position and rotation, and
 * the frame); the finders keep the most recent one as their fallback for lookups.
 */
using SeltaVel.Core.Enumerations;
using SeltaVel.Core.Help;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames;
using UnityEngine;

namespace SeltaVel.Core.SeaSurface
{
    public class CalculationParameters
    {
        /// <summary>
        /// The reference is readonly, but the WaveSettings object it points to can still change.
        /// </summary>
        public readonly WaveSettings WaveSettings;

        public readonly Vector3 ParentPosition;

        public readonly Quaternion ParentRotation;

        public readonly UniversalFrame Frame;

        public CalculationParameters(WaveSettings waveSettings,Vector3 parentPosition,Quaternion parentRotation,UniversalFrame frame)
        {
            this.WaveSettings = waveSettings;

            this.ParentPosition = parentPosition;
            this.ParentRotation = parentRotation;

            this.Frame = frame;
        }

        public float CalcLevel(Vector3 localPosition)
        {
            // Converts the parent-local point to global coordinates with the stored pose, then
            // asks the frame for the full water height there.
            var v3 = localPosition.LocalToGlobal(ParentPosition, ParentRotation);
            return UniMath.Frame(Frame).GetWaterHeightAtFramePoint(WaveSettings, (PosRot)v3, QueryType.Full);
        }
    }
}
