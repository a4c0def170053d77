// Stand-in for UnityEngine (not Unity's code): plain data and real maths for what SeltaVel.Core calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>One RPC as sent by NetworkView.RPC: to a mode, or (Mode null) to one player.</summary>
    public partial class RpcCall
    {
        public NetworkView View;
        public string Name;
        public RPCMode? Mode;
        public NetworkPlayer? Target;
        public object[] Args;
    }

    /// <summary>
    /// RPC hands each call to RpcReceiver (the stand-in's wire), where a test can keep it or pass it
    /// to a peer view with Receive. Mode All/AllBuffered also runs the call here at once, as Unity does.
    /// </summary>
    public partial class NetworkView : Behaviour
    {
        /// <summary>Gets every RPC sent by any view in this process.</summary>
        public static Action<RpcCall> RpcReceiver { get; set; }

        public NetworkViewID viewID { get; set; }
        public Component observed { get; set; }
        public NetworkStateSynchronization stateSynchronization { get; set; } = NetworkStateSynchronization.ReliableDeltaCompressed;
        public int group { get; set; }
        public NetworkPlayer owner => viewID.owner;
        public bool isMine => viewID.isMine;

        public void RPC(string name, RPCMode mode, params object[] args)
        {
            if (mode == RPCMode.All || mode == RPCMode.AllBuffered)
                Receive(name, args, new NetworkMessageInfo(Network.time, Network.player, this));
            RpcReceiver?.Invoke(new RpcCall { View = this, Name = name, Mode = mode, Args = args });
        }

        public void RPC(string name, NetworkPlayer target, params object[] args)
        {
            RpcReceiver?.Invoke(new RpcCall { View = this, Name = name, Target = target, Args = args });
        }

        /// <summary>
        /// The receiving end: calls the [RPC] method of that name on this view's game object, with
        /// the arguments and, where the method takes one more, the message info. Returns false when
        /// no such method exists (Unity logs an error then).
        /// </summary>
        public bool Receive(string name, object[] args, NetworkMessageInfo info)
        {
            args = args ?? new object[0];
            foreach (var behaviour in gameObject.GetComponents<MonoBehaviour>())
            {
                foreach (var method in behaviour.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
                             .Where(m => m.Name == name && m.IsDefined(typeof(RPC), true)))
                {
                    var parameters = method.GetParameters();
                    if (parameters.Length == args.Length)
                    {
                        method.Invoke(behaviour, args);
                        return true;
                    }
                    if (parameters.Length == args.Length + 1 && parameters[args.Length].ParameterType == typeof(NetworkMessageInfo))
                    {
                        method.Invoke(behaviour, args.Concat(new object[] { info }).ToArray());
                        return true;
                    }
                }
            }
            Debug.LogError("RPC call failed because the function '" + name + "' does not exist in any script attached to'" + gameObject.name + "'");
            return false;
        }
    }

    /// <summary>
    /// The values one side serializes, in order. A writing stream (new BitStream()) collects them;
    /// ToReader gives the reading stream a peer would get, which hands them back in the same order.
    /// </summary>
    public partial class BitStream
    {
        private readonly List<object> _values;
        private int _next;

        public BitStream() : this(true, new List<object>())
        {
        }

        private BitStream(bool writing, List<object> values)
        {
            isWriting = writing;
            _values = values;
        }

        public bool isWriting { get; }
        public bool isReading => !isWriting;

        public BitStream ToReader() => new BitStream(false, new List<object>(_values));

        public void Serialize(ref bool value) { Do(ref value); }
        public void Serialize(ref char value) { Do(ref value); }
        public void Serialize(ref short value) { Do(ref value); }
        public void Serialize(ref int value) { Do(ref value); }
        public void Serialize(ref float value, float maxDelta = 1e-5f) { Do(ref value); }
        public void Serialize(ref Vector3 value, float maxDelta = 1e-5f) { Do(ref value); }
        public void Serialize(ref Quaternion value, float maxDelta = 1e-5f) { Do(ref value); }
        public void Serialize(ref NetworkPlayer value) { Do(ref value); }
        public void Serialize(ref NetworkViewID value) { Do(ref value); }

        private void Do<T>(ref T value)
        {
            if (isWriting)
            {
                _values.Add(value);
                return;
            }
            if (_next >= _values.Count)
                throw new InvalidOperationException("BitStream: read past the end of the written values");
            value = (T)_values[_next++];
        }
    }
}
