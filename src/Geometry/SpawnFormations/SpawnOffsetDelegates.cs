/*
 * Builds spawn positions for a chosen SpawnDelgate. GetDelegate captures the three float arguments
 * in a closure, so each call of the returned function produces a new SpawnDelegateReturn and draws
 * fresh random numbers where the builder uses them.
 */
using SeltaVel.Core.CSharp;
using SeltaVel.Core.Help;
using UnityEngine;

namespace SeltaVel.Core.Geometry.SpawnFormations
{
    public class SpawnOffsetDelegates
    {
        /// <summary>
        /// Takes no parameters because GetDelegate closes over the arguments.
        /// </summary>
        public delegate SpawnDelegateReturn DelegateFn();

        // ReSharper disable once CyclomaticComplexity
        public static DelegateFn GetDelegate(SpawnDelgate eDelegate, float one, float two, float three)
        {
            switch (eDelegate)
            {
                case SpawnDelgate.GenericSea:
                    return () => GenericSea(one, two, three);
                case SpawnDelgate.GenericAirWithAltitudeOffset:
                    return () => GenericAirWithAltitudeOffset(one, two, three);
                case SpawnDelgate.CentredWithAltitude:
                    return ()=> CentredWithAltitude(one, two, three);
            }

            // Any SpawnDelgate value not listed above falls back to GenericSea.
            return () => GenericSea(one,two,three);
        }

        // ReSharper disable once CyclomaticComplexity
        public static SpawnDelegateReturn GenericSea(float one, float two, float three)
        {
            SpawnDelegateReturn r = new SpawnDelegateReturn();

            // x and z come from Aux.Rnd.NextFloat with bounds -150 and 150, and y is 0. The three
            // arguments are ignored, and the argument fields stay unset.
            r.Position = new Vector3(Aux.Rnd.NextFloat(-150, 150), 0,
                                     Aux.Rnd.NextFloat(-150, 150));

           
            r.eDelegate = SpawnDelgate.GenericSea;


            return r;
        }

        public static SpawnDelegateReturn GenericAirWithAltitudeOffset(float altitude, float two, float three)
        {
            SpawnDelegateReturn r = new SpawnDelegateReturn();

            // With altitude 100, y is drawn with bounds 75 and 150. z comes from
            // UnityEngine.Random.Range rather than Aux.Rnd.
            r.Position = new Vector3(Aux.Rnd.NextFloat(-150, 150), Aux.Rnd.NextFloat(altitude * 0.75f, altitude * 1.5f),
                                     Random.Range(-150f, 150f));
            r.eDelegate = SpawnDelgate.GenericAirWithAltitudeOffset;
            r.FirstArg = altitude;
            // These bounds are only stored. The altitude is not clamped to them, so 1500 still
            // draws y between 1125 and 2250.
            r.FirstArgMin = 0;
            r.FirstArgMax = 1000;
            r.FirstArgDelta = 10;
            r.FirstArgName = "Altitude";
            r.FirstArgUsed = true;

            return r;
        }

        public static SpawnDelegateReturn CentredWithAltitude(float altitude, float two, float three)
        {
            SpawnDelegateReturn r = new SpawnDelegateReturn();

            // No randomness is used, so repeated calls give the same point.
            r.Position = new Vector3(0, altitude, 0);
            r.eDelegate = SpawnDelgate.CentredWithAltitude;
            r.FirstArg = altitude;
            r.FirstArgMin = 0;
            r.FirstArgMax = 1000;
            r.FirstArgDelta = 10;
            r.FirstArgName = "Altitude";
            r.FirstArgUsed = true;
            return r;
        }
    }
}
