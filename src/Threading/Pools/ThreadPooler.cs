/*
 * Runs the four phases' jobs on a fixed set of background threads. Each worker walks the phases in
 * order, draining each through GetJob, then blocks on a shared event until the main thread's next
 * MainThreadStartTrigger. That trigger resets every phase, waits for frame-bound jobs still
 * running on workers, refreshes the time step and pulses the event to release the sleeping
 * workers. Destroy, also hooked to game quit, stops the workers with null jobs and the event.
 */
using System;
using System.Threading;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Timing;
using System.Diagnostics;
using SeltaVel.Profiling;
using SeltaVel.Profiling.ProfileTypes;

namespace SeltaVel.Core.Threading.Pools
{
	public class ThreadPooler : IThreadPooler
	{
		private Thread[] _threads;

		public bool IsFixedUpdate { get; }
		public ThreadPhase[] Phases { get; }
		public ThreadPhase LastPhase => Phases[Phases.Length - 1];

		private long _lastTimeWeStartedToWait = 0;
		private int _nbJobsRunningOnOtherThreads = 0;
		private bool _isWaiting = false;
		private readonly Stopwatch _watch = new Stopwatch();

		public static bool AreWeWaitingForAllJobs
		{
			get
			{
				return false;
			}
		}

		readonly ManualResetEvent _wh = new ManualResetEvent(false);
		bool _alive = true;
		ITimeStep _dt = new TimeStep(0.025f);

		public ThreadPooler(int threadCount, bool isFixedUpdate = true)
		{
			IsFixedUpdate = isFixedUpdate;
			_watch.Start();
			// With one processor the count becomes 0 and no worker starts; Reset on the main
			// thread then runs every queued job.
			threadCount = Math.Min(threadCount, Environment.ProcessorCount - 1); //There is always at least one core dedicated to the main thread
			GameEvents.GameQuit.RegWithEvent(Destroy, false);
			Phases = new ThreadPhase[4];
			for (int i = 0; i < 4; i++)
			{
				Phases[i] = new ThreadPhase();
			}
			_threads = new Thread[threadCount];
			for (int i = 0; i < threadCount; i++)
			{
				int iLocal = i;
				// Profile slots wrap at 20, so a 21st worker shares slot 0.
				var profile = AbstractModule<ThreadProfile>.Instance.Threads[AbstractModule<ThreadProfile>.Instance.TakenThread++ % 20];
				ThreadStart d = delegate
				{
					ThreadWork(iLocal, profile);
				};
				_threads[i] = new Thread(d) { IsBackground = true, Name = $"Pooler {i}" };
				_threads[i].Start();
			}
		}

		void ThreadWork(int index, IProfile profile)
		{
			try
			{
				while (_alive)
				{
					//Cycle through phases
					foreach (ThreadPhase phase in Phases)
					{
						while (phase.GetJob(out IThreadTask job))
						{
							if (job == null)
							{
								return; //A null job signals this thread to quit
							}
							// Frame-bound jobs are counted so MainThreadStartTrigger can wait for
							// them after the phases are reset.
							if (job.HasToBeFinishedAtTheEndOfTheFrame) Interlocked.Increment(ref _nbJobsRunningOnOtherThreads);
							if (P.Active) profile.Start();
							try
							{
								job.Perform(_dt);
							}
							catch (Exception e)
							{
								AdvLogger.LogException($"Unhandled exception in {job.GetType().Name}.Perform()", e, LogOptions._AlertDevInGame);
							}
							// Runs even after a caught exception, keeping the phase counter
							// balanced with GetJob.
							phase.JobFinished(job);
							if (job.HasToBeFinishedAtTheEndOfTheFrame)
							{
								Interlocked.Decrement(ref _nbJobsRunningOnOtherThreads);
								if (_isWaiting) AdvLogger.LogWarning($"Job '{job.GetType().Name}' was late in the frame", LogOptions.HudDev);
							}
							if (P.Active) profile.Finish();
						}
					}
					// Sleeps until the next pulse; a worker that reaches this line after the pulse
					// has passed waits a whole frame.
					_wh.WaitOne();
				}
			}
			catch (Exception e)
			{
				AdvLogger.LogException($"Unhandled exception in {nameof(ThreadWork)}", e, LogOptions._AlertDevInGame);
			}
		}

		public void MainThreadStartTrigger()
		{
			if (!_alive) return;  //This is a hack to stop the editor from crashing when the thread pooler is dead
			for (int i = 0; i < Phases.Length; i++)
			{
				Phases[i].Reset(_dt);
			}
			if (_nbJobsRunningOnOtherThreads > 0)
			{
				if (P.Active) AbstractModule<ThreadProfile>.Instance.WaitingForJobsToFinishFrame.Start();
				_lastTimeWeStartedToWait = _watch.ElapsedMilliseconds;
				_isWaiting = true;
				SpinWait.SpinUntil(() => _nbJobsRunningOnOtherThreads == 0);
				_isWaiting = false;
				long elapsed = _watch.ElapsedMilliseconds - _lastTimeWeStartedToWait;
				if (elapsed > ThreadPhase.WAITING_TIME_OVER_WHICH_WE_LOG_A_WARNING_IN_MS)
				{
					AdvLogger.LogWarning($"We have waited {elapsed}ms for the late jobs in the frame", LogOptions.HudDev);
				}
				if (P.Active) AbstractModule<ThreadProfile>.Instance.WaitingForJobsToFinishFrame.Finish();
			}
			// The new step is stored before workers are released, so their next round uses it;
			// before the first trigger they use 0.025.
			_dt = new TimeStep(GameTimer.Instance.DeltaTimeCache);
			// Set followed at once by Reset releases the threads already waiting and leaves the
			// event closed for the next frame.
			_wh.Set();
			_wh.Reset();
		}

		/// <summary>
		/// Destroys the threads - could still be accessed by other threads, but they won't be ended
		/// </summary>
		public void Destroy()
		{
			// Workers stop either on the null jobs queued below or when their loop re-checks
			// _alive after waking.
			_alive = false;
			for (int i = 0; i < Phases.Length; i++)
			{
				Phases[i].AddKillTasks();
			}
			_wh.Set(); //Starts the workers if they are sleeping
			foreach (Thread thread in _threads)
			{
				// Waits at most 500 ms per thread; a thread still running after that is left
				// behind.
				thread.Join(500);
			}
			_wh.Dispose();
		}
	}
}
