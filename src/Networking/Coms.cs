/*
 * Buffers RPC requests in two static queues shared by every Coms component, so any code can
 * enqueue through AddRpc or AddTransferRpc without holding an instance. Each component drains one
 * queue in Update according to its ComsType: Standard takes up to five requests per frame from the
 * main queue, and Transfer takes one per frame from the transfer queue. Each request is sent
 * through the NetworkView cached in Awake, and then FnOnCall runs.
 */
using System.Collections.Generic;
using SeltaVel.Core.Logger;
using UnityEngine;

namespace SeltaVel.Core.Networking
{
    public class Coms : MonoBehaviour
    {
        public ComsType ComsType = ComsType.Standard;

        /// <summary>
        /// Static, so several Standard components each drain up to five requests per frame from
        /// this one queue.
        /// </summary>
        private static Queue<RpcRequest> _requests = new Queue<RpcRequest>();
        private static Queue<RpcRequest> _transferRequests = new Queue<RpcRequest>();
        private NetworkView _networkView;

        /// <summary>
        /// Only the standard queue is emptied; pending transfer requests stay queued.
        /// </summary>
        public static void Clear()
        {
            _requests.Clear();
        }

        public static int RequestCount
        {
            get { return _requests.Count; }
        }

        public static int TransferRequestCount
        {
            get { return _transferRequests.Count; }
        }

        /// <summary>
        /// Age in seconds of the oldest waiting standard request: created at 10.0 and read at 10.4
        /// gives 0.4.
        /// </summary>
        public static float RequestSendLatency
        {
            get
            {
                if (RequestCount > 0)
                    return Time.time - _requests.Peek().CreateTime;

                return 0;
            }
        }


        public static void AddRpc(RpcRequest request)
        {
            if (request != null)
            {
                _requests.Enqueue(request);
            }
            else
            {
                AdvLogger.LogError("Trying to add a null RPC", LogOptions._AlertDevInGame);
            }
        }

        public static void AddTransferRpc(RpcRequest request)
        {
            if (request != null)
            {
                _transferRequests.Enqueue(request);
            }
            else
            {
                AdvLogger.LogError("Trying to add a null transfer RPC", LogOptions._AlertDevInGame);
            }
        }


        private void Awake()
        {
            _networkView = GetComponent<NetworkView>();
        }

        public void Update()
        {
            if (ComsType == ComsType.Standard)
            {
                // Caps sends per frame. For example, 12 queued requests go out as 5, 5 and then 2
                // over three frames.
                for (int i = 0; i < 5; i++)
                {
                    if (RequestCount > 0)
                    {
                        RpcRequest rpc = _requests.Dequeue();

                        if (rpc != null)
                        {
                            // The request is sent first, and its FnOnCall runs only after that.
                            rpc.FnRequest(_networkView);
                            rpc.FnOnCall();
                        }
                    }
                }
            }
            else if (ComsType == ComsType.Transfer)
            {
                // Transfer requests go out at most one per frame per component.
                if (TransferRequestCount > 0)
                {
                    RpcRequest rpc = _transferRequests.Dequeue();

                    if (rpc != null)
                    {
                        rpc.FnRequest(_networkView);
                        rpc.FnOnCall();
                    }
                }
            }
        }
    }
}
