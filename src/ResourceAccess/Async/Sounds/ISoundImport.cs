/*
 * An asynchronous AudioClip import that reports when it is ready and can be destroyed.
 */
using UnityEngine;

namespace SeltaVel.Core.ResourceAccess.Async.Sounds
{
    public interface ISoundImport
    {
        bool Ready { get; }

        AudioClip GetClip();

        void Destroy();
    }
}
