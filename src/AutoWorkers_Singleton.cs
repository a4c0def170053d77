/*
 * Declares callback signatures for one finished threaded work item or a batch of them.
 */
using Garvavik.Threading;

public delegate void ThreadedWorkCompleteEvent( IThreadWorkerObject finishedObject );
public delegate void ThreadPoolSchedulerEvent( IThreadWorkerObject[] finishedObjects );
