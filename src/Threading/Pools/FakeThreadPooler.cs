/*
 * Offers ThreadPooler's four-phase shape without any threads: each trigger runs every registered
 * job of every phase on the calling thread, in phase order, with the current time step.
 */
using SeltaVel.Core.Logger;
using SeltaVel.Core.Timing;

using SeltaVel.Profiling;

namespace SeltaVel.Core.Threading.Pools
{
	public class FakeThreadPooler : IThreadPooler
	{
		public ThreadPhase[] Phases { get; }
		public ThreadPhase LastPhase => Phases[Phases.Length - 1];

		/// <summary>
		/// The thread count is not used.
		/// </summary>
		public FakeThreadPooler(int threadCountJustSoWeDoNotLoseIt)
		{
			Phases = new ThreadPhase[4];
			for (int i = 0; i < 4; i++)
			{
				Phases[i] = new ThreadPhase();
			}
		}

		public void MainThreadStartTrigger()
		{
			ITimeStep dt = new TimeStep(GameTimer.Instance.DeltaTimeCache);
			if (P.Active) AbstractModule<ThreadProfile>.Instance.MainThreadJoin.Start();
			for (int i = 0; i < Phases.Length; i++)
			{
				Phases[i].SingleThreadRunAllJobs(dt);
			}
			if (P.Active) AbstractModule<ThreadProfile>.Instance.MainThreadJoin.Finish();
		}
	}
}
