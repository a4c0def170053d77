/*
 * Buffers timestamped server snapshots, newest first, and blends a client state toward them.
 * NewState keeps up to 15 states in states and drops any that are not newer than the newest.
 * CalculateStateNow aims at the client time minus Delay. If the buffer reaches past that moment,
 * it interpolates between the two states around it; otherwise it extrapolates from the two newest.
 * IsResponding records whether the last call applied server data, and Reset empties the buffer.
 */
using System;
using UnityEngine;

namespace SeltaVel.Core.Networking
{
    [Serializable]
    public class NetworkInterp : INetworkInterp
    {
        public Transform CurrentReferenceFrame;
        private int _stateCount;

        public double LatestMessageTime => _stateCount > 0 ? states[0].time : 0;
        public double Latency => LatestMessageTime > 0 ? (Network.time - LatestMessageTime) : 0;
        /// <summary>
        /// Divides the state count by the span between the newest and oldest states, for example 5
        /// states from 10.0 to 10.5 give 10.
        /// </summary>
        public float MessagesPerSecond => _stateCount > 1 ? (_stateCount / (float) (states[0].time - states[_stateCount - 1].time)) : 0f;

        public void Reset()
        {
            IsResponding = false;
            _stateCount = 0;
            states = new State[15];
        }

        public int GetStateCountForTesting()
        {
            return _stateCount;
        }

        /// <summary>
        /// A state at or before states[0].time is ignored, so late packets never reorder the
        /// buffer.
        /// </summary>
        public void NewState(State newState)
        {
            if (_stateCount == 0)
            {
                states[0] = newState;
                _stateCount = 1;
                return;
            }

            if (newState.time > states[0].time)
            {
                // Copying from the end moves every slot down one, and index 14 falls off;
                // _stateCount stops growing at 15.
                int i = states.Length - 1;
                for (; i > 0; i--)
                {
                    states[i] = states[i - 1];
                }

                states[0] = newState;
                _stateCount = Mathf.Min(_stateCount + 1, states.Length);
            }
        }

        public bool IsActive { get; set; } = true;

        /// <summary>
        /// Both branches of CalculateStateNow read a pair of states, so at least two are required.
        /// </summary>
        public bool WorthRunning => IsActive && _stateCount >= 2;

        /// <summary>
        /// Each call moves client values this fraction of the way toward the server target, so 0.1
        /// closes a tenth of the gap per call.
        /// </summary>
        public float ServerCopySlerpValue { get; set; } = 0.1f;

        public float ServerCopySlerpValueExtrapolation { get; set; } = 0.1f;

        public float Delay { get; set; } = 0.2f;

        public State[] states = new State[15];

        public bool IsResponding { get; private set; } = true;


        //Returns the frame we should be at, interpolated from server values
        public State CalculateStateNow(State clientState)
        {
            // The flag is cleared first so it stays true only when this call actually applied
            // server data.
            IsResponding = false;
            if (!WorthRunning)
            {
                return clientState;
            }

            // The target time trails the client, for example a client time of 12.0 with Delay 0.2
            // gives 11.8.
            var syncDelay = clientState.time - Delay;

            int i = 0;
            // If the newest state is later than the target, the buffer spans it and we
            // interpolate; otherwise we extrapolate below.
            if (states[0].time > syncDelay)
            {
                for (int j = 0; j < _stateCount; j++)
                {
                    // This picks the first state at or before the target, or the oldest state if
                    // none qualifies. Since states[0] is later and at least two states exist, j is
                    // at least 1, and a is the next newer state.
                    if (states[j].time <= syncDelay || j == _stateCount - 1)
                    {
                        State a = states[Mathf.Max(j - 1, 0)];
                        State b = states[j];
                        double d = a.time - b.time;
                        float f = 0f;
                        if (d > 0.00009999999747378752)
                        {
                            // f is the fraction from b toward a. With b at 11.7, a at 11.9 and a
                            // target of 11.8, f is 0.5. Unity's Lerp and Slerp clamp f, so a
                            // target older than every state resolves to b.
                            f = (float) ((syncDelay - b.time) / d);
                        }

                        int clientVCount = clientState.v_count;
                        // Only v is grown to fit the server's count, and existing entries are
                        // copied over. Slots added here are set straight to the server value at
                        // 183, because there is nothing to ease from.
                        if (clientVCount < b.v_count)
                        {
                            var grown = new Vector3[b.v_count];
                            if (clientState.v != null)
                            {
                                Array.Copy(clientState.v, grown, clientVCount);
                            }

                            clientState.v = grown;
                        }

                        for (i = 0; i < b.v_count; i++)
                        {
                            if (clientVCount > i)
                            {
                                clientState.v[i] = Vector3.Lerp(clientState.v[i],
                                    Vector3.Lerp(b.v[i], a.v[i], f), ServerCopySlerpValue);
                            }
                            else
                            {
                                clientState.v[i] = Vector3.Lerp(b.v[i], a.v[i], f);
                            }
                        }

                        // Unlike v, the r and f arrays are not grown, so clientState must already
                        // hold at least b.r_count and b.f_count entries.
                        for (i = 0; i < b.r_count; i++)
                        {
                            clientState.r[i] = Quaternion.Slerp(clientState.r[i],
                                Quaternion.Slerp(b.r[i], a.r[i], f), ServerCopySlerpValue);
                        }

                        for (i = 0; i < b.f_count; i++)
                        {
                            clientState.f[i] = Mathf.Lerp(clientState.f[i], Mathf.Lerp(b.f[i], a.f[i], f),
                                ServerCopySlerpValue);
                        }

                        IsResponding = true;
                        break;
                    }
                }
            }
            else
            {
                // overrun is how far the target is past the newest state. At 5 seconds or more,
                // nothing is applied and IsResponding stays false.
                double overrun = syncDelay - states[0].time;
                if (overrun < 5)
                {
                    IsResponding = true;
                }

                if (IsResponding)
                {
                    State state = states[0];
                    State state2 = states[1];
                    Vector3 vector;
                    double stateGap = state.time - state2.time;
                    // The loop runs over the client's count, and only indices up to v_extrapIndex
                    // are used; the default of -1 extrapolates none.
                    for (i = 0; i < clientState.v_count; i++)
                    {
                        if (i <= v_extrapIndex)
                        {
                            vector = state.v[i] - state2.v[i];
                            vector /= (float) stateGap;
                            // The per-second change times overrun gives the predicted offset. For
                            // example, 0.8 to 1.0 over a 0.1 s gap is 2 per second, so an overrun
                            // of 0.05 gives 0.1 and a target of 1.1.
                            vector *= (float) overrun;
                            clientState.v[i] = Vector3.Lerp(clientState.v[i], state.v[i] + vector,
                                ServerCopySlerpValueExtrapolation);
                        }
                    }

                    float fChange = 0f;
                    for (i = 0; i < clientState.f_count; i++)
                    {
                        fChange = state.f[i] - state2.f[i];
                        fChange /= (float) stateGap;
                        fChange *= (float) overrun;
                        clientState.f[i] = Mathf.Lerp(clientState.f[i], state.f[i] + fChange,
                            ServerCopySlerpValueExtrapolation);
                    }

                    // Rotations are not extrapolated; they only ease toward the newest rotation.
                    for (i = 0; i < clientState.r_count; i++)
                    {
                        clientState.r[i] = Quaternion.Slerp(clientState.r[i], state.r[i],
                            ServerCopySlerpValueExtrapolation);
                    }
                }
            }

            return clientState;
        }

        public State GetLastState()
        {
            // This returns states[0] even when _stateCount is 0.
            return states[0];
        }

        public int v_extrapIndex { get; set; } = -1;
    }
}
