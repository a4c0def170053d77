/*
 * Static access point for the spatial query implementations. Frame returns an FM per universal
 * frame, cached in a concurrent dictionary. MainFrame resolves through PlanetList's main frame on
 * each access, and single UT and GP instances serve UniversalTransform and IGlobalPosition.
 */
using System.Collections.Concurrent;
using SeltaVel.Core.UniverseRepresentation.Positioning;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames.Points;

namespace SeltaVel.Core.UniverseRepresentation
{
    public static class UniMath
    {
        static readonly ConcurrentDictionary<UniversalFrame, FM> _fmDictionary = new ConcurrentDictionary<UniversalFrame, FM>();

        public static IToDo<PosRot> Frame(UniversalFrame frame)
        {
            // If two threads miss at once, each builds an FM, and TryAdd keeps only one in the
            // cache.
            if (!_fmDictionary.TryGetValue(frame, out FM fm))
            {
                fm = new FM(frame);
                _fmDictionary.TryAdd(frame, fm);
            }
            return fm;
        }

        /// <summary>
        /// The frame is looked up on every access, so reassigning PlanetList.MainFrame changes what
        /// this returns.
        /// </summary>
        public static IToDo<PosRot> MainFrame => Frame(PlanetList.MainFrame);

        public static IToDo<UniversalTransform> UniversalTransform = new UT();

        public static IToDo<IGlobalPosition> GlobalPosition = new GP();

    }
}
