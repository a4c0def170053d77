/*
 * Holds one game clock, created on the first read of Instance or replaced by a FakeTimer. It hooks
 * into game events so that every fixed update and every update copies Unity's time values into
 * cache properties. Fixed updates also advance GameTime by the step's delta, and on clients an
 * interpolator pulls it toward the value received from the server. Over the network the clock is
 * sent as a single float.
 */
using SeltaVel.Core.Logger;
using SeltaVel.Core.Networking;
using System;

namespace SeltaVel.Core.Timing
{
    public class GameTimer : IGameTimer, ISerialisedOverNetwork
    {
        /// <summary>
        /// Set by the static constructor, before the type is first used.
        /// </summary>
        private static readonly System.Diagnostics.Stopwatch _stopwatch;
        public static readonly DateTime StartTime;
        public static TimeSpan AccurateTimeSinceStartUp => _stopwatch.Elapsed;


        static GameTimer()
        {
            _stopwatch = System.Diagnostics.Stopwatch.StartNew();
            StartTime = DateTime.Now;
        }
        
        
        //over the network
        public double NetworkTime { get; set; }
        public bool IsFixedUpdate { get; set; }

        private static IGameTimer _instance;

        private float _realTimeSinceStartUpCache;
        private float _timeCache;
        private float _deltaTimeCache;
        private float _timeScaleCache;

        /// <summary>
        /// Replaces the current instance, so Instance returns the fake from then on.
        /// </summary>
        public static FakeTimer MakeAFakeTimer()
        {
            FakeTimer newt = new FakeTimer();
            _instance = newt;
            return newt;
        }

        public static IGameTimer Instance
        {
            get
            {
                // Created lazily on the first read.
                return _instance ?? (_instance = new GameTimer());
            }
        }


        private float _timeOfLevelLoad = 0f;
        private object LOCK = new object();

        private readonly NetworkInterp _networkInterpolator = new NetworkInterp()
        {
            Delay = 0f,
            ServerCopySlerpValue = 1f,
            ServerCopySlerpValueExtrapolation = 1f
        };


        private GameTimer()
        {
            AdvLogger.LogInfo("Game timer created." );
            // Registers this instance with the network serialisation so that WriteStream and
            // ReadStream are called.
            NetworkViewSerialisationInterface.SetSerialisingObject(this, 0);

            // Hooking both events refreshes the caches on every tick.
            GameEvents.PrePreFixedUpdateEvent.RegWithEvent(FixedUpdate);
            GameEvents.PrePreUpdateEvent.RegWithEvent(Update);

            GameEvents.StartEvent.RegWithEvent(OnStart);
        }


        private void OnStart()
        {
            // Outside a game the level load time is 0, so TimeSinceLevelLoad equals the cached
            // real time since startup.
            if (Constants.Get.IsInGame)
                __OnStart();
            else
                _timeOfLevelLoad = 0f;
        }

        private void __OnStart()
        {
            _timeOfLevelLoad = UnityEngine.Time.realtimeSinceStartup;
        }


        public float TimeSinceLevelLoad
        {
            // For example, a cache of 125.5 with a level loaded at 100 gives 25.5. The result only
            // changes when the cache is refreshed.
            get { return RealTimeSinceStartUpCache - _timeOfLevelLoad; }
        }


        public float RealTimeSinceStartUpCache
        {
            get { return _realTimeSinceStartUpCache; }
            set { _realTimeSinceStartUpCache = value; }
        }

        public float TimeCache
        {
            get { return _timeCache; }
            set { _timeCache = value; }
        }

        public float DeltaTimeCache
        {
            get { return _deltaTimeCache; }
            set { _deltaTimeCache = value; }
        }

        public float FixedDeltaTimeCache { get; set; }

        public float TimeScaleCache
        {
            get { return _timeScaleCache; }
            set { _timeScaleCache = value; }
        }

        public ulong FrameCounter { get; private set; }

        public ulong FrameCounterUpdate { get; private set; }

        /// <summary>
        /// TimeCache and GameTime only advance here. With a DeltaTime of 0.02, fifty fixed steps
        /// add one second.
        /// </summary>
        public void FixedUpdate(ITimeStep dt)
		{
            IsFixedUpdate = true;
            CacheCommon();



            //our cached values
            TimeCache = UnityEngine.Time.time;
            _gameTime += dt.DeltaTime;

            if (Net.IsClient)
            {
                // Passes the local game time with the current Network.time to the interpolator and
                // adopts its result, blending toward server states fed in by ReadStream.
                State current = _networkInterpolator.CalculateStateNow(new State(   new [] {_gameTime}  ,   UnityEngine.Network.time));

                _gameTime = current.f[0];

            }

	        // FrameCounter counts fixed steps, while FrameCounterUpdate counts Update ticks.
	        FrameCounter++;
	    }

	    public void Update(ITimeStep dt)
		{
            IsFixedUpdate = false;
            CacheCommon();

            FrameCounterUpdate++;
        }

        /// <summary>
        /// Reads made between ticks see these values from the last Update or FixedUpdate. The role
        /// is Server if serving, else Client, else Disconnected.
        /// </summary>
        private void CacheCommon()
	    {
	        //our cached values
            NetworkTime = UnityEngine.Network.time;
            FixedDeltaTimeCache = UnityEngine.Time.fixedDeltaTime;
            TimeScaleCache = UnityEngine.Time.timeScale;
            DeltaTimeCache = UnityEngine.Time.deltaTime;


	        Net.Update(UnityEngine.Network.isServer ? NetworkType.Server : (UnityEngine.Network.isClient ? NetworkType.Client : NetworkType.Disconnected),
	                   UnityEngine.Network.player);
            
            _realTimeSinceStartUpCache = UnityEngine.Time.realtimeSinceStartup;

        }

        public void Reset()
        {
            GameTime = 0f;
        }



        private float _gameTime = 0f;


        public float GameTime
        {
            get { return _gameTime; }
            set { _gameTime = value; }
        }

        public float GetGameTimeHours()
        {
            // The value is in seconds, so 7200 gives 2 hours.
            return _gameTime / 3600;
        }



        void ISerialisedOverNetwork.WriteStream(UnityEngine.BitStream stream)
        {
            // Writes GameTime as one float, and ReadStream reads it back in the same order.
            float f = GameTime;

            stream.Serialize(ref f);
        }

        void ISerialisedOverNetwork.ReadStream(UnityEngine.BitStream stream, double time)
        {
            float f = 0f;
            stream.Serialize(ref f);

            // The received value is not assigned directly. It is queued in the interpolator with
            // its time and applied in the next client fixed update.
            _networkInterpolator.NewState(new State(new [] {f}, time));
        }
    }
}
