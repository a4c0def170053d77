/*
 * Wraps a frame's delta time as a time step. TimeStep is the general step, GetSectorTimeStep
 * narrows it to one sector, and MakeAgregateTimer on either type returns a new step of the same
 * kind with another delta.
 */
using SeltaVel.Core.Units;


namespace SeltaVel.Core.Timing
{
    public class TimeStep : ITimeStep, ITimer
    {
        public TimeStep(float deltaTime)
        {
            DeltaTime = deltaTime;
        }

        public float DeltaTime { get; set; }
        public Time PhysicalDeltaTime => new Time(DeltaTime, TimeUnit.Seconds);
        public ISectorTimeStep GetSectorTimeStep(ITimeAdjuster s)
        {
            // A visible adjuster gets SectorSelection.Current and any other gets Background; the
            // delta is passed on unchanged.
            return new SectorTimeStep(DeltaTime, s, s.IsVisible ? SectorSelection.Current : SectorSelection.Background);

        }

        public ITimer MakeAgregateTimer(float deltaTime)
        {
            return new TimeStep(deltaTime);
        }
    }

    public class SectorTimeStep : ISectorTimeStep, ITimer
    {
        public Time PhysicalDeltaTime => new Time(DeltaTime, TimeUnit.Seconds);
        public float DeltaTime { get; set; }
        public SectorSelection Selection { get; private set; }
        public ITimeAdjuster OurSector { get; private set; }
        public bool CurrentSector => Selection == SectorSelection.Current;
        public bool BackgroundSector => Selection == SectorSelection.Background;


        public SectorTimeStep(float deltaTime, ITimeAdjuster sector, SectorSelection selection)
        {
            OurSector = sector;
            DeltaTime = deltaTime;
            Selection = selection;
        }

        public ITimer MakeAgregateTimer(float deltaTime)
        {
            // Keeps the sector and selection, so only the delta differs.
            return new SectorTimeStep(deltaTime, OurSector, Selection);
        }
    }
}
