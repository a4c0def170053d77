/*
 * Profiling module that, when added to a collection, creates one grouping with timers for the main
 * thread's share of the work, twenty worker slots, sequence runs with and without their wait, and
 * the frame-end wait.
 */
using SeltaVel.Profiling;
using SeltaVel.Profiling.ProfileTypes;

namespace SeltaVel.Core.Threading.Pools
{
	public class ThreadProfile : AbstractModule<ThreadProfile>
	{
		public IProfile[] Threads
		{
			get;
			private set;
		}

		public IProfile MainThreadJoin
		{
			get;
			private set;
		}

		public IProfile Sequences
		{
			get;
			private set;
		}

		public IProfile SequencesWithWait
		{
			get;
			private set;
		}

		public IProfile WaitingForJobsToFinishFrame
		{
			get;
			private set;
		}

		/// <summary>
		/// ThreadPooler increments this per worker and takes it modulo 20, so slots are shared once
		/// more than 20 workers exist across poolers.
		/// </summary>
		public int TakenThread = 0;

		public override void OnAdd(IProfileCollection collection)
		{
			Grouping grouping = new Grouping(collection, "Thread Pool");
			MainThreadJoin = new BasicProfileInDefault(collection, grouping, "Main thread doing thread work");
			Threads = new IProfile[20];
			for (int i = 0; i < Threads.Length; i++)
			{
				Threads[i] = new BasicProfileInDefault(collection, grouping, "Thread " + i);
			}
			Sequences = new BasicProfileInDefault(collection, grouping, "Sequences");
			SequencesWithWait = new BasicProfileInDefault(collection, grouping, "Sequences + pause");
			WaitingForJobsToFinishFrame = new BasicProfileInDefault(collection, grouping, "Waiting for jobs to finish");
		}
	}
}
