namespace Garvavik.Threading
{
    /// <summary>
    /// An object whose work runs on a worker thread; the worker events pass it back when done.
    /// </summary>
    public interface IThreadWorkerObject
    {
    }
}
