/*
 * Lets one peer ask every other peer to build a networked pool. The static overload calls the
 * "MakePool" RPC on a given NetworkView, and each receiving peer logs the request and passes the
 * name and view ID to Pooler.NetworkedPoolMaker.
 */
using SeltaVel.Core.Logger;
using SeltaVel.Core.Pooling;
using UnityEngine;

namespace SeltaVel.Core.Networking
{
    public class CoreRpcs : MonoBehaviour
    {
        [RPC]
        public void MakePool(string componentName, NetworkViewID viewId)
        {
            AdvLogger.LogInfo($"Someone requested pool {componentName} with NVID {viewId}", LogOptions.None);
            Pooler.NetworkedPoolMaker(componentName, viewId);
        }

        public static void MakePool(NetworkView n, string componentName, NetworkViewID viewId)
        {
            AdvLogger.LogInfo($"Requesting everyone to make pool {componentName} with NVID {viewId}", LogOptions.None);
            // RPCMode.Others skips the caller, so this call never builds the sender's own pool.
            n.RPC("MakePool", RPCMode.Others, componentName, viewId);
        }
    }
}
