/*
 * Serializable wave parameters whose properties send writes through SetField from DirtyType. A
 * static Shift, shared by every instance, collects main-frame shifts: FrameShifted consumes the
 * frame's LastShift into it, and ReduceShift shrinks the accumulated offset each step until it
 * reaches zero.
 */
using System;
using SeltaVel.Core.CSharp;
using SeltaVel.Core.Enumerations;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Timing;
using SeltaVel.Core.UniverseRepresentation;
using UnityEngine;

namespace SeltaVel.Core.SeaSurface
{
    [Serializable]
    public class WaveSettings : DirtyType
    {
        


        [Tooltip("Amplitude of the waves")]
        public float amplitude = 2.5f;

        /// <summary>
        /// Setting through the property calls SetField; assigning the lowercase field directly
        /// skips that call.
        /// </summary>
        public float Amplitude
        {
            get { return this.amplitude; }
            set { this.SetField(ref this.amplitude, value); }
        }

        [Tooltip("Frequency of the waves")]
        public float frequency = 0.05f;

        public float Frequency
        {
            get { return this.frequency; }
            set { this.SetField(ref this.frequency, value); }
        }

        [Tooltip("Speed of the waves")]
        public float speed = 0.35f;

        public float Speed
        {
            get { return this.speed; }
            set { this.SetField(ref this.speed, value); }
        }

        [Tooltip("How pointy the waves are")]
        public float chop = 0.25f;

        public float Chop
        {
            get { return this.chop; }
            set { this.SetField(ref this.chop, value); }
        }

        [Tooltip("Smoothness of the ocean surface")]
        [Range(1, 2)] public float smooth = 1f;

        public float Smooth
        {
            get { return this.smooth; }
            set { this.SetField(ref this.smooth, value); }
        }

        [Tooltip("Detail of the waves on the vertices (geometry)")]
        [Range(1, 3)] public int vertComplexity = 1;

        public int VertComplexity
        {
            get { return this.vertComplexity; }
            set { this.SetField(ref this.vertComplexity, value); }
        }

        [Tooltip("Detail of the wave surface in the pixel shader")]
        [Range(1, 6)] public int pixComplexity = 1;

        public int PixComplexity
        {
            get { return this.pixComplexity; }
            set { this.SetField(ref this.pixComplexity, value); }
        }

        [Tooltip("Direction of wave movement")] [Range(0, 359)]
        public float direction;

        public float Direction
        {
            get { return this.direction; }
            set { this.SetField(ref this.direction, value); }
        }

        [Tooltip("Opposing waves give appearance of calm, directionless water")]
        public bool opposingWaves;

        public bool OpposingWaves
        {
            get { return this.opposingWaves; }
            set { this.SetField(ref this.opposingWaves, value); }
        }

        /// <summary>
        /// A plain field, not routed through SetField like the wave properties.
        /// </summary>
        public float Time;

        /// <summary>
        /// Static, so one offset is shared by all WaveSettings instances.
        /// </summary>
        public static Vector3 Shift;

        public static void FrameShifted()
        {
            if (PlanetList.MainFrame.LastShift != Vector3.zero)
            {
                // The frame's shift is subtracted: a LastShift of (10, 0, -5) moves a zero Shift
                // to (-10, 0, 5).
                Shift += -PlanetList.MainFrame.LastShift;

                // Zeroing LastShift means the same shift counts only once, even if FrameShifted
                // runs again before the frame moves.
                PlanetList.MainFrame.LastShift = Vector3.zero;

                AdvLogger.LogInfo($"Adding {PlanetList.MainFrame.LastShift} to the shift to make {Shift} on frame {GameTimer.Instance.FrameCounter}", LogOptions.None);

                // The vertical component is dropped, and an accumulated offset longer than 1000 is
                // discarded outright.
                Shift.y = 0;
                if (Shift.magnitude > 1000)
                {
                    Shift = Vector3.zero;
                }
            }
        }

        public static void ReduceShift(ITimeStep dt)
        {
            var mag = Shift.magnitude;

            if (mag > 0)
            {
                // The length shrinks by DeltaTime on each call while the direction stays fixed: a
                // magnitude of 0.5 with DeltaTime 0.2 becomes 0.3.
                mag -= dt.DeltaTime * 1f;

                // Reaching zero or below snaps Shift to zero instead of rescaling a reversed
                // direction.
                if (mag <= 0)
                {
                    Shift = Vector3.zero;
                }
                else
                {
                    Shift = Shift.normalized*mag;
                }
            }
        }
    }
}
