/*
 * Sends RPCs at once through one scene component. Awake stores that component in the static me and
 * caches its NetworkView. SendRpc hands that view to a request's FnRequest and then runs FnOnCall.
 * RpcRequest carries both callbacks and the game time at which it was built.
 */
using System;
using SeltaVel.Core.Timing;
using UnityEngine;

namespace SeltaVel.Core.Networking
{
    public class InstantComs : MonoBehaviour
    {
        private NetworkView _netView;
        public static InstantComs me;

        public static InstantComs GetSingleton()
        {
            return me;
        }

        public void Awake()
        {
            // The last instance to wake overwrites me, and GetSingleton returns null until some
            // instance has woken.
            me = this;
            _netView = gameObject.GetComponent<NetworkView>();
        }

        public void SendRpc(RpcRequest request)
        {
            request.FnRequest(_netView);
            request.FnOnCall();
        }
    }

    public class RpcRequest
    {
        public Action<NetworkView> FnRequest { get; set; }

        public Action FnOnCall { get; set; }

        public float CreateTime { get; private set; }

        public RpcRequest(Action<NetworkView> fn)
        {
            FnRequest = fn;
            // An empty default means SendRpc can call FnOnCall without a null check.
            FnOnCall = () => { };
            CreateTime = GameTimer.Instance.TimeCache;
        }
    }
}
