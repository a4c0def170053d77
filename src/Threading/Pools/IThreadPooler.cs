namespace SeltaVel.Core.Threading.Pools
{
    //Every thread runs to a imutable list of phases
    public interface IThreadPooler
    {
        /// <summary>
        /// Phases is the full sequence; LastPhase is exposed separately.
        /// </summary>
        void MainThreadStartTrigger();

        ThreadPhase[] Phases { get; }

        ThreadPhase LastPhase { get; }
    }
}
