/*
 * Acts as a static event hub: each named Callback or CallbackWithArg is created once in the static
 * constructor, and the instance methods prefixed with two underscores raise them when a driver
 * calls in. __Update, __FixedUpdate and __LateUpdate run fixed sequences of phases, each bracketed
 * by draining main-thread callbacks and by ManagedThread.Start and Finish. Two
 * DelayedFunctionCaller instances turn elapsed time into periodic events: _fnCaller is advanced
 * with the fixed step, and _fnCallerPlayerTime is advanced from __Update. All of this state is
 * static, so every GameEvents instance raises the same callbacks.
 */
using System.Collections.Generic;
using SeltaVel.Core.Enumerations;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Threading;
using SeltaVel.Core.Threading.Pools;
using SeltaVel.Core.Types;
using SeltaVel.Core.Widgets;
using SeltaVel.Profiling;
using UnityEngine;
using System;
using System.Diagnostics;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames.Points;

namespace SeltaVel.Core.Timing
{
    /// <summary>
    /// Carries one drag-and-drop to FilesDraggedAndDropped handlers; Files starts as an empty list,
    /// so handlers can iterate it without a null check unless a caller replaces it.
    /// </summary>
    public class DragDropCommand
    {
        public Vector2 ScreenPoint;
        public List<string> Files = new List<string>();
    }

    public class GameEvents
    {
        /// <summary>
        /// Each callback field gets its instance and display name in the static constructor; the
        /// public fields stay assignable, so reassigning one later detaches it from anything that
        /// captured the earlier instance.
        /// </summary>
        public static CallbackWithArg<UiSettings> UiSettingsRedefined;
        public static Callback ShadowsSettingRedefined;
        public static Callback SceneChange;
        public static Callback AfterPriorBeforeAwake;
        public static Callback InstanceChange;
        public static Callback ProfileChange;
        public static Callback LanguageChanged;
        public static Callback OnEnterBuildMode;
        public static Callback OnExitBuildMode;
        public static Callback UniverseChange;
        public static Callback PlayerFocusChanged;
        public static Callback GameQuit;
        public static Callback VisibleObjectsChanged;
        public static Callback OriginMoved;
        /// <summary>
        /// Stamped by __OriginMoved just before OriginMoved fires; having no setter, it keeps the
        /// same GameTime instance for the life of the program.
        /// </summary>
        public static GameTime OriginMovedTime { get; } = new GameTime();
        public static Callback ClearBattleEffects;
        public static Callback BoardSectionCaptured;
        public static Callback RetriggerMusic;
        public static CallbackWithArg<DragDropCommand> FilesDraggedAndDropped;
        public static CallbackWithArg<ITimeStep> PrePreFixedUpdateEvent;
        public static CallbackWithArg<ITimeStep> PreFixedUpdateEvent;
        public static CallbackWithArg<ITimeStep> FixedUpdateEvent;
        public static CallbackWithArg<ITimeStep> FixedUpdateEventTwo;
        public static CallbackWithArg<ITimeStep> FixedUpdateEventThree;
        public static CallbackWithArg<ITimeStep> FixedUpdateEventFour;
        public static CallbackWithArg<ITimeStep> PrePreUpdateEvent;
        public static CallbackWithArg<ITimeStep> PreUpdateEvent;
        public static CallbackWithArg<ITimeStep> UpdateEvent;
        public static CallbackWithArg<ITimeStep> UpdateEventTwo;
        /// <summary>
        /// Starts with an empty lambda, so UpdateLogger() in __Update can be invoked with no
        /// subscribers without hitting a null delegate; outside code can only add or remove its own
        /// handlers.
        /// </summary>
        public static event Action UpdateLogger = () => { };
        public static Callback PrePrePreLateUpdate;
        public static Callback PrePreLateUpdate;
        public static Callback PreLateUpdate;
        public static Callback LateUpdate;
        public static Callback AfterLateUpdate;
        public static Callback PreResetSafeValuesEvent;
        public static Callback ResetSafeValuesEvent;
        public static Callback PostResetSafeValuesEvent;
        public static Callback OnRenderUpdate;
        public static CallbackWithArg<bool> OnApplicationFocused;
        public static Callback OnGui;
        public static CallbackWithArg<object> ImportantObjectDestroyed;
        public static CallbackWithArg<object> UnitDefeated;

        /// <summary>
        /// Clears the subscribers of the profile and scene callbacks and of every per-frame fixed,
        /// update and late-update phase between tests. The static constructor registers it for
        /// TeardownPhase.Last. Timed callbacks, GameQuit and the other one-off events are not
        /// cleared here. One counter is passed by reference to every ClearInvocations call.
        /// </summary>
        private static void TearDown()
        {
            int count = 0;
            ProfileChange.ClearInvocations(ref count);
            SceneChange.ClearInvocations(ref count);
            PrePreFixedUpdateEvent.ClearInvocations(ref count);
            PreFixedUpdateEvent.ClearInvocations(ref count);
            FixedUpdateEvent.ClearInvocations(ref count);
            FixedUpdateEventTwo.ClearInvocations(ref count);
            FixedUpdateEventThree.ClearInvocations(ref count);
            FixedUpdateEventFour.ClearInvocations(ref count);
            PrePreUpdateEvent.ClearInvocations(ref count);
            PreUpdateEvent.ClearInvocations(ref count);
            UpdateEvent.ClearInvocations(ref count);
            UpdateEventTwo.ClearInvocations(ref count);
            PrePrePreLateUpdate.ClearInvocations(ref count);
            PrePreLateUpdate.ClearInvocations(ref count);
            PreLateUpdate.ClearInvocations(ref count);
            LateUpdate.ClearInvocations(ref count);
            AfterLateUpdate.ClearInvocations(ref count);

        }

        /// <summary>
        /// A constant false, not a setting.
        /// </summary>
        public static bool AreWeExecutingAllJobsOnTheMainThread => false;


        public delegate void UiModeSwap(UserInputModes mode, bool disallowRevert);

        /// <summary>
        /// The empty default handler lets __SwapUiMode invoke the event directly even when nothing
        /// has subscribed.
        /// </summary>
        public static event UiModeSwap SwapUiMode = (t, b) => { };

        /// <summary>
        /// Null until other code assigns it; nothing in this class sets it.
        /// </summary>
        public static IUserInput UserInputInterface { get; set; } = null;

        /// <summary>
        /// These are raised by the two delayed callers, not by a __ method; when each one fires is
        /// set by the Period given to it in the static constructor.
        /// </summary>
        public static CallbackWithArg<ITimeStep> Half_Second;
        public static CallbackWithArg<ITimeStep> Once_Second;
        public static CallbackWithArg<ITimeStep> Once_Second_PlayerTime;
        public static CallbackWithArg<ITimeStep> Four_Second_PlayerTime;
        public static CallbackWithArg<ITimeStep> Twice_Second;
        public static CallbackWithArg<ITimeStep> Four_Second;
        public static CallbackWithArg<ITimeStep> Once_Minute;
        public static CallbackWithArg<ITimeStep> Twelve_Minute;
        public static CallbackWithArg<ITimeStep> Fifteen_Minute;
        public static Callback StartEvent;
        public static Callback AwakeEvent;
        public static Callback PreAwakeEvent;
        public static Callback EnterDegradedMode;
        public static Callback LeaveDegradedMode;
        public static Callback WaterFrequencyChanged;
        public static Callback RebuildMaterials;
        public static Callback GameMenuDesired;
        public static Callback LocalisationUpdated;
        public static CallbackWithArg<object> UniverseBuilding;

        /// <summary>
        /// Handlers receive the frame, then the new transform, then the old one, then the
        /// difference; __FrameShifted takes old before new and reorders them to match.
        /// </summary>
        public delegate void FrameShift(UniversalFrame frame, UniversalTransform newCoord, UniversalTransform oldCoord, Vector3d difference);

        /// <summary>
        /// Defaults to an empty handler for the same reason as SwapUiMode.
        /// </summary>
        public static event FrameShift FrameShifted = (f, n, o, d) => { };
        public static CallbackWithArg<Camera> RenderInSecondaryCamera;

        /// <summary>
        /// _fnCaller drives Half_Second, Once_Second, Twice_Second, Four_Second, Once_Minute,
        /// Twelve_Minute and Fifteen_Minute; _fnCallerPlayerTime drives only the two PlayerTime
        /// events.
        /// </summary>
        private static readonly DelayedFunctionCaller<ITimeStep> _fnCaller;
        private static readonly DelayedFunctionCaller<ITimeStep> _fnCallerPlayerTime;
        public static readonly ReusableProducerConsumerQueue ManagedThread;
        /// <summary>
        /// Callbacks is drained at the start and end of __Update, __FixedUpdate and __LateUpdate.
        /// ManagedThread is started and finished around the handlers in those same three methods.
        /// </summary>
        public static readonly MainThreadCallbacks Callbacks;
        private static IThreadPooler _pool;
        private static IThreadPooler _poolUpdate;

        /// <summary>
        /// Created on first access rather than in the static constructor, which sets both fields to
        /// null; __FixedUpdate touches Pool and __Update touches PoolUpdate, so the first call of
        /// each creates its pooler.
        /// </summary>
        public static IThreadPooler Pool => _pool ?? (_pool = new ThreadPooler(5, true));
        public static IThreadPooler PoolUpdate => _poolUpdate ?? (_poolUpdate = new ThreadPooler(1, false));

        /// <summary>
        /// Runs once before GameEvents is first used. Every callback is built first, and only then
        /// are TearDown registered and the delayed callers given Half_Second.CallMyEvent and the
        /// rest. Those method-group delegates bind to the callback objects that exist at that
        /// moment, so they would fail if the callbacks were still null.
        /// </summary>
        static GameEvents()
        {
            UiSettingsRedefined = new CallbackWithArg<UiSettings>("UI Settings Redefined");
            ShadowsSettingRedefined = new Callback("Shadow Settings Redefined");
            SceneChange = new Callback("Scene change");
            AfterPriorBeforeAwake = new Callback("After Prior Before Awake");
            InstanceChange = new Callback("Instance Changed");
            ProfileChange = new Callback("Profile Changed");
            LanguageChanged = new Callback("Language Changed");
            OnEnterBuildMode = new Callback("On Enter Build Mode");
            OnExitBuildMode = new Callback("On Exit Build Mode");
            UniverseChange = new Callback("Universe Changed");
            PlayerFocusChanged = new Callback("Player Focus Changed");
            GameQuit = new Callback("Game Quit");
            VisibleObjectsChanged = new Callback("Visible Objects Changed");
            OriginMoved = new Callback("Origin Moved");
            ClearBattleEffects = new Callback("Clear Battle Effects");
            BoardSectionCaptured = new Callback("Board section captured");
            RetriggerMusic = new Callback("Retrigger music");
            FilesDraggedAndDropped = new CallbackWithArg<DragDropCommand>("Drag drop command");
            PrePreFixedUpdateEvent = new CallbackWithArg<ITimeStep>("Pre Pre Fixed Update");
            PreFixedUpdateEvent = new CallbackWithArg<ITimeStep>("Pre Fixed Update");
            FixedUpdateEvent = new CallbackWithArg<ITimeStep>("Fixed Update");
            FixedUpdateEventTwo = new CallbackWithArg<ITimeStep>("Fixed Update Two");
            FixedUpdateEventThree = new CallbackWithArg<ITimeStep>("Fixed Update Three");
            FixedUpdateEventFour = new CallbackWithArg<ITimeStep>("Fixed Update Four");
            PrePreUpdateEvent = new CallbackWithArg<ITimeStep>("Pre Pre Update Event");
            PreUpdateEvent = new CallbackWithArg<ITimeStep>("Pre Update Event");
            UpdateEvent = new CallbackWithArg<ITimeStep>("Update Event");
            UpdateEventTwo = new CallbackWithArg<ITimeStep>("Update Two");
            PrePrePreLateUpdate = new Callback("Pre Pre Pre Late Update");
            PrePreLateUpdate = new Callback("Pre Pre Late Update");
            PreLateUpdate = new Callback("Pre Late Update");
            LateUpdate = new Callback("Late Update");
            AfterLateUpdate = new Callback("After Late Update");
            PreResetSafeValuesEvent = new Callback("PreResetSafeValuesEvent");
            ResetSafeValuesEvent = new Callback("ResetSafeValuesEvent");
            PostResetSafeValuesEvent = new Callback("PostResetSafeValuesEvent");
            OnRenderUpdate = new Callback("On Render Update");
            OnApplicationFocused = new CallbackWithArg<bool>("On Application Focused");
            OnGui = new Callback("On GUI");

            ImportantObjectDestroyed = new CallbackWithArg<object>("Important object destroyed");
            UnitDefeated = new CallbackWithArg<object>("Unit defeated callbacK");


            Half_Second = new CallbackWithArg<ITimeStep>("Once every two seconds");
            Once_Second = new CallbackWithArg<ITimeStep>("Once per Second");
            Once_Second_PlayerTime = new CallbackWithArg<ITimeStep>("Once per second (Player Time)");
            Four_Second_PlayerTime = new CallbackWithArg<ITimeStep>("Four per second (Player Time)");
            Twice_Second = new CallbackWithArg<ITimeStep>("Twice a second");
            Four_Second = new CallbackWithArg<ITimeStep>("Four times second");
            Once_Minute = new CallbackWithArg<ITimeStep>("Once per minute");
            Twelve_Minute = new CallbackWithArg<ITimeStep>("Once per five seconds");
            Fifteen_Minute = new CallbackWithArg<ITimeStep>("Once per four seconds");
            StartEvent = new Callback("Start Event");
            AwakeEvent = new Callback("Awake Event");
            PreAwakeEvent = new Callback("PreAwake Event");
            EnterDegradedMode = new Callback("Enter Degraded Mode");
            LeaveDegradedMode = new Callback("Leave Degraded Mode");
            WaterFrequencyChanged = new Callback("Water frequency changed");
            RebuildMaterials = new Callback("Rebuild materials");
            GameMenuDesired = new Callback("Game menu desired");
            LocalisationUpdated = new Callback("Localisation updated");
            UniverseBuilding = new CallbackWithArg<object>("Universe Building");
            RenderInSecondaryCamera = new CallbackWithArg<Camera>("Render in secondary camera");

            TestTearDown.RegisterForStaticReset(TeardownPhase.Last,TearDown);

            // Each DelayedFunction pairs one event's CallMyEvent with a Period: for example
            // Half_Second gets 2, Once_Second 1, Twice_Second 0.5, Four_Second 0.25, Once_Minute
            // 60, Twelve_Minute 5 and Fifteen_Minute 4.
            _fnCaller = new DelayedFunctionCaller<ITimeStep>();
            _fnCaller.Add(new DelayedFunction<ITimeStep>()
            {
                FunctionToCall = Half_Second.CallMyEvent,
                Period = 2f

            });
            _fnCaller.Add(new DelayedFunction<ITimeStep>()
            {
                FunctionToCall = Once_Second.CallMyEvent,
                Period = 1f

            });
            _fnCaller.Add(new DelayedFunction<ITimeStep>()
            {
                FunctionToCall = Twice_Second.CallMyEvent,
                Period = 0.5f

            });
            _fnCaller.Add(new DelayedFunction<ITimeStep>()
            {
                FunctionToCall = Four_Second.CallMyEvent,
                Period = 0.25f

            });
            _fnCaller.Add(new DelayedFunction<ITimeStep>()
            {
                FunctionToCall = Once_Minute.CallMyEvent,
                Period = 60f
            });
            _fnCaller.Add(new DelayedFunction<ITimeStep>()
            {
                FunctionToCall = Twelve_Minute.CallMyEvent,
                Period = 5f
            });
            _fnCaller.Add(new DelayedFunction<ITimeStep>()
            {
                FunctionToCall = Fifteen_Minute.CallMyEvent,
                Period = 4f
            });

            // The player-time caller has its own two periodic events, with periods 1 and 0.25, and
            // is advanced separately from _fnCaller.
            _fnCallerPlayerTime = new DelayedFunctionCaller<ITimeStep>();
            _fnCallerPlayerTime.Add(new DelayedFunction<ITimeStep>()
            {
                FunctionToCall = Once_Second_PlayerTime.CallMyEvent,
                Period = 1f
            });
            _fnCallerPlayerTime.Add(new DelayedFunction<ITimeStep>()
            {
                FunctionToCall = Four_Second_PlayerTime.CallMyEvent,
                Period = 0.25f
            });
            ManagedThread = new ReusableProducerConsumerQueue();
            Callbacks = new MainThreadCallbacks(10000);
            // Left null so Pool and PoolUpdate build their poolers lazily on first access.
            _pool = null;
            _poolUpdate = null;

        }

        /// <summary>
        /// Runs the per-frame sequence for delta t in this order: logger update, drain callbacks,
        /// start the managed thread, PrePreUpdate, PreUpdate, PoolUpdate trigger, Update,
        /// UpdateTwo, player-time caller, drain callbacks, finish the managed thread, drain
        /// callbacks again. Exceptions from ManagedThread.Start, ManagedThread.Finish and the
        /// player-time caller are logged and swallowed, so the rest of the sequence still runs.
        /// Exceptions from the update callbacks are not caught in this method.
        /// </summary>
        public void __Update(float t)
        {
            UpdateLogger();

            TimeStep timeData = new TimeStep(t);
            // Drained before Start so callbacks queued since the previous phase run before this
            // frame's handlers.
            Callbacks.RunMainThreadCallbacks();

            try
            {
                ManagedThread.Start();
            }
            catch(Exception e)
            {
                AdvLogger.LogException("Unhandled exception in ManagedThread.Start()", e, LogOptions._AlertDevInGame);
            }

            PrePreUpdateEvent.CallMyEvent(timeData);
            PreUpdateEvent.CallMyEvent(timeData);
            // Sits between the pre phases and the UpdateEvent handlers, so work posted to
            // PoolUpdate by PrePreUpdate and PreUpdate handlers is triggered before Update runs.
            PoolUpdate.MainThreadStartTrigger();
            UpdateEvent.CallMyEvent(timeData);
            UpdateEventTwo.CallMyEvent(timeData);
            try
            {
                // The player-time caller is handed a TimeStep of 0 rather than t; how its time
                // advances is left to PassageOfRealTime.
                _fnCallerPlayerTime.PassageOfRealTime(new TimeStep(0));
            }
            catch (Exception e)
            {
                AdvLogger.LogException("Unhandled exception in _fnCallerPlayerTime", e, LogOptions._AlertDevInGame);
            }

            // Drained again before Finish and once more after it, so callbacks queued during the
            // update handlers, and any queued during Finish, run before this method returns.
            Callbacks.RunMainThreadCallbacks();
            try
            {
                ManagedThread.Finish();
            }
            catch (Exception e)
            {
                AdvLogger.LogException("Unhandled exception in ManagedThread.Finish()", e, LogOptions._AlertDevInGame);
            }

            Callbacks.RunMainThreadCallbacks();
        }

        /// <summary>
        /// Runs the fixed-step sequence for step t. It follows the same shape as __Update, but has
        /// four FixedUpdate phases, triggers Pool after PreFixedUpdate, and advances _fnCaller by
        /// the real step only after all phases. As a result, periodic events fall after the
        /// FixedUpdate handlers of the same step.
        /// </summary>
        public void __FixedUpdate(float t)
        {
            // timer.Finished is called after each step with a label naming that step, so timings
            // are attributed step by step.
            CodeTimer timer = new CodeTimer(false);
            TimeStep timeData = new TimeStep(t);
            Callbacks.RunMainThreadCallbacks();
            timer.Finished("Cleaning up old callbacks");
            ManagedThread.Start();
            timer.Finished("Starting managed thread");
            PrePreFixedUpdateEvent.CallMyEvent(timeData);
            timer.Finished("PrePreFixedUpdate");
            PreFixedUpdateEvent.CallMyEvent(timeData);
            timer.Finished("PreFixedUpdate");

            Pool.MainThreadStartTrigger();
            timer.Finished("Kicking off pools");
            // Profiler sections are started and finished only when P.Active; every Finish is
            // passed -1.
            if (P.Active) AbstractModule<EventsProfile>.Instance.FixedUpdate1.Start();
            FixedUpdateEvent.CallMyEvent(timeData);
            if (P.Active)
                AbstractModule<EventsProfile>.Instance.FixedUpdate1.Finish(-1);
            timer.Finished("FixedUpdate");
            if (P.Active) AbstractModule<EventsProfile>.Instance.FixedUpdate2.Start();
            FixedUpdateEventTwo.CallMyEvent(timeData);
            timer.Finished("FixedUpdate2");
            if (P.Active)
                AbstractModule<EventsProfile>.Instance.FixedUpdate2.Finish(-1);
            if (P.Active) AbstractModule<EventsProfile>.Instance.FixedUpdate3.Start();
            FixedUpdateEventThree.CallMyEvent(timeData);
            timer.Finished("FixedUpdate3");
            if (P.Active)
                AbstractModule<EventsProfile>.Instance.FixedUpdate3.Finish(-1);
            if (P.Active) AbstractModule<EventsProfile>.Instance.FixedUpdate4.Start();
            FixedUpdateEventFour.CallMyEvent(timeData);
            timer.Finished("FixedUpdate4");
            if (P.Active)
                AbstractModule<EventsProfile>.Instance.FixedUpdate4.Finish(-1);
            // Advanced with the fixed step, so the periodic events in _fnCaller follow
            // fixed-update time and any that are due fire after all four FixedUpdate phases of
            // this step.
            _fnCaller.PassageOfTIme(timeData);
            timer.Finished("DelayedFuncCaller");
            
            ManagedThread.Finish();
            timer.Finished("ManagedThreadFinished");
            Callbacks.RunMainThreadCallbacks();
            timer.Finished("Running main thread callbacks");


        }

        /// <summary>
        /// Late-update sequence with no time step: PrePrePreLateUpdate, PrePreLateUpdate,
        /// PreLateUpdate and LateUpdate run in that order inside a ManagedThread Start and Finish
        /// pair, with callbacks drained on both sides. AfterLateUpdate is not raised here; it has
        /// its own entry point, __AfterLateUpdate.
        /// </summary>
        public void __LateUpdate()
        {
            Callbacks.RunMainThreadCallbacks();
            ManagedThread.Start();
            PrePrePreLateUpdate.CallMyEvent();
            PrePreLateUpdate.CallMyEvent();
            PreLateUpdate.CallMyEvent();
            LateUpdate.CallMyEvent();
            ManagedThread.Finish();
            Callbacks.RunMainThreadCallbacks();
        }

        public void __AfterLateUpdate()
        {
            AfterLateUpdate.CallMyEvent();
        }

        public void __OnRenderObject()
        {
            OnRenderUpdate.CallMyEvent();
        }

        public void __RetriggerMusic()
        {
            RetriggerMusic.CallMyEvent();
        }

        public void __OnApplicationFocused(bool focus)
        {
            OnApplicationFocused.CallMyEvent(focus);
        }

        public void __FilesDraggedAndDropped(DragDropCommand command)
        {
            FilesDraggedAndDropped.CallMyEvent(command);
        }

        public void __OnGui()
        {
            OnGui.CallMyEvent();
        }

        public void __RenderInSecondaryCamera(Camera cam)
        {
            RenderInSecondaryCamera.CallMyEvent(cam);
        }

        public void __RebuildMaterials()
        {
            RebuildMaterials.CallMyEvent();
        }

        /// <summary>
        /// Static, so the guard holds across all GameEvents instances; nothing in this class clears
        /// it.
        /// </summary>
        static bool _quitAlreadyCalled = false;

        /// <summary>
        /// Raises GameQuit at most once; repeated calls do nothing. Outside the Unity editor the
        /// process is killed as soon as the handlers return, so GameQuit handlers are the last code
        /// to run, and anything they start asynchronously may not finish.
        /// </summary>
        public void __GameQuit()
        {
            if (!_quitAlreadyCalled)
            {
                // Set before raising, so a handler that calls __GameQuit again does not raise
                // GameQuit a second time.
                _quitAlreadyCalled = true;
                GameQuit.CallMyEvent();

                if (!Application.isEditor)
                    Process.GetCurrentProcess().Kill();
            }
        }

        public void __SceneChange()
        {
            SceneChange.CallMyEvent();
        }

        public void __AfterPriorBeforeAwake()
        {
            AfterPriorBeforeAwake.CallMyEvent();
        }

        public void __ProfileChange()
        {
            ProfileChange.CallMyEvent();
        }

        public void __LanguageChanged()
        {
            LanguageChanged.CallMyEvent();
        }

        public void __OnEnterBuildMode()
        {
            OnEnterBuildMode.CallMyEvent();
        }

        public void __OnExitBuildMode()
        {
            OnExitBuildMode.CallMyEvent();
        }

        public void __InstanceChanged()
        {
            InstanceChange.CallMyEvent();
        }

        public void __VisibleObjectsChanged()
        {
            VisibleObjectsChanged.CallMyEvent();
        }

        public void __OriginMoved()
        {
            // Stamped before the handlers run, so OriginMoved handlers can read OriginMovedTime
            // for this move.
            OriginMovedTime.Now();
            OriginMoved.CallMyEvent();
        }

        public void __UiSettingsRedefined(UiSettings settings)
        {
            UiSettingsRedefined.CallMyEvent(settings);
        }

        public void __ShadowsSettingRedefined()
        {
            ShadowsSettingRedefined.CallMyEvent();
        }

        public void __ClearBattleEffects()
        {
            ClearBattleEffects.CallMyEvent();
        }

        public void __WaterFrequencyChanged()
        {
            WaterFrequencyChanged.CallMyEvent();
        }

        public void __Start()
        {
            StartEvent.CallMyEvent();
        }

        public void __Awake()
        {
            // PreAwakeEvent handlers all run before any AwakeEvent handler within the same call.
            PreAwakeEvent.CallMyEvent();
            AwakeEvent.CallMyEvent();
        }

        public void __UniverseChange()
        {
            UniverseChange.CallMyEvent();
        }

        public void __BoardSectionCaptured()
        {
            BoardSectionCaptured.CallMyEvent();
        }

        public void __PlayerFocusChanged()
        {
            PlayerFocusChanged.CallMyEvent();
        }

        public void __EnterDegradedMode()
        {
            EnterDegradedMode.CallMyEvent();
        }

        public void __LeaveDegradedMode()
        {
            LeaveDegradedMode.CallMyEvent();
        }

        public void __GameMenuDesired()
        {
            GameMenuDesired.CallMyEvent();
        }
        public void __ImportantObjectDestroyed(object obj)
        {
            ImportantObjectDestroyed.CallMyEvent(obj);
        }

        public void __UnitDefeated(object obj)
        {
            UnitDefeated.CallMyEvent(obj);
        }

        public void __SwapUiMode(UserInputModes mode, bool disallowRevert)
        {
            SwapUiMode(mode, disallowRevert);
        }

        public void __UniverseBuilding(object obj)
        {
            UniverseBuilding.CallMyEvent(obj);
        }

        /// <summary>
        /// The caller passes the old transform (coords) before the new one, while handlers receive
        /// newCoords second and coords third, matching the FrameShift delegate order.
        /// </summary>
        public void __FrameShifted(UniversalFrame universalFrame, UniversalTransform coords, UniversalTransform newCoords, Vector3d deltaPosition)
        {
            FrameShifted(universalFrame, newCoords, coords, deltaPosition);
        }
        public void __LocalisationUpdated()
        {
            LocalisationUpdated.CallMyEvent();
        }
    }
}
