/*
 * Provides the global access point to the screen and world vector-line layers and drives their
 * per-frame rendering. R_VectorLines holds resource loaders for the line materials and the style
 * asset. VectorLines.i returns a Dummy whose wrappers do nothing until Prepare supplies a camera
 * transformer; after that it builds and caches one Real instance. Real creates four
 * Vectrosity-backed wrappers and hooks their render and reset into the game's update events. It
 * also switches Current between the per-frame and fixed-update 3D layers, so drawing lands on the
 * layer rendered in that same phase.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Core.AssetReadWrite.Obj;
using SeltaVel.Core.Cameras;
using SeltaVel.Core.Geometry;
using SeltaVel.Core.Logger;
using SeltaVel.Core.ResourceAccess;
using SeltaVel.Core.Timing;
using JetBrains.Annotations;
using Vectrosity;
using Color = UnityEngine.Color;
using MissingComponentException = UnityEngine.MissingComponentException;
using Object = UnityEngine.Object;
using Quaternion = UnityEngine.Quaternion;
using Vector2 = UnityEngine.Vector2;
using Vector3 = UnityEngine.Vector3;

namespace SeltaVel.Core.Drawing
{
    /// <summary>
    /// Loaders keyed by resource path; Make fetches the two materials through Get when it builds
    /// the 3D lines.
    /// </summary>
    public static class R_VectorLines
    {
        public static MaterialLoader ThreeDLineMaterial = new MaterialLoader("R_VectorLines/3DLineMaterial", true);
        public static MaterialLoader ThreeDLineMaterialNormal = new MaterialLoader("R_VectorLines/3DLineMaterialNormal", true);
        public static LoaderSimple<SO_VectorLines> SO_VectorLines = new LoaderSimple<SO_VectorLines>("R_VectorLines/SO_VectorLines");
    }
    
    public class VectorLines
    {
        /// <summary>
        /// Set by Prepare; while it is null, i hands out Dummy objects.
        /// </summary>
        private static ICamTrans _cameraTransformer;

        private static IVectorLines _instance = null;

        /// <summary>
        /// Before Prepare, each access allocates a fresh Dummy that is not cached, so a caller
        /// holding one keeps a no-op layer even after Prepare. The first access after Prepare
        /// builds the Real instance and caches it, and later Prepare calls do not replace it.
        /// </summary>
        public static IVectorLines i
        {
            get
            {
                if (_instance != null)
                {
                    return _instance;
                }

                if (_cameraTransformer == null)
                {
                    return new Dummy();
                }

                _instance = new Real(_cameraTransformer);
                return _instance;
            }
        }

        /// <summary>
        ///     Set the camera tranformer object, which determines
        ///     vectorline behaviour at various points in the pipeline.
        ///     It also determines whether vectorlines creates a Dummy
        ///     class (does nothing)  or a Real instance when called.
        ///     Should be called on creation of the App - and it must be called
        ///     before the first VectorLines.i call.
        /// </summary>
        /// <param name="cameraTransformer"></param>
        public static void Prepare(ICamTrans cameraTransformer)
        {
            _cameraTransformer = cameraTransformer;
        }
    }

    /// <summary>
    /// Null-object form of IVectorLines: its three layers are separate do-nothing wrappers, and
    /// OnGuiEntry ignores its argument.
    /// </summary>
    public class Dummy : IVectorLines
    {
        public IVectorLineWrapper Current { get; private set; }
        public IVectorLineWrapper VL2DScreen { get; private set; }
        public IVectorLineWrapper SAILS { get; private set; }

        public Dummy()
        {
            Current = new VectorLineWrapperDummy();
            VL2DScreen = new VectorLineWrapperDummy();
            SAILS = new VectorLineWrapperDummy();
        }

        public void OnGuiEntry(ITipDisplay tipDisplay)
        {
        }
    }

    public class Real : IVectorLines
    {
        private VectorLineWrapper VL3D = null;

        private VectorLineWrapper VL3DFU = null;

        /// <summary>
        /// Make must run first, because the event handlers registered next read the wrappers it
        /// assigns.
        /// </summary>
        public Real([NotNull] ICamTrans transformer)
        {
            Make(transformer);

            GameEvents.AfterLateUpdate.RegWithEvent(AfterLateUpdate);
            GameEvents.UpdateEventTwo.RegWithEvent(Update);
            GameEvents.FixedUpdateEventFour.RegWithEvent(FixedUpdate);


            // Current points at the per-frame 3D layer until the first phase switch. The
            // pre-fixed-update hook redirects it to VL3DFU, which FixedUpdate renders. The
            // pre-update and pre-late-update hooks restore VL3D, which AfterLateUpdate renders.
            Current = VL3D;
            GameEvents.PrePreLateUpdate.RegWithEvent(() => Current = VL3D);
            GameEvents.PrePreFixedUpdateEvent.RegWithEvent(t => Current = VL3DFU);
            GameEvents.PrePreUpdateEvent.RegWithEvent(t => Current = VL3D);
        }

        /// <summary>
        /// Forwards the GUI pass to all four wrappers, so each one handles its own UI feedback.
        /// </summary>
        public void OnGuiEntry(ITipDisplay tipDisplay)
        {
            VL3D.OnGuiEntry(tipDisplay);
            VL3DFU.OnGuiEntry(tipDisplay);
            VL2DScreen.OnGuiEntry(tipDisplay);
            SAILS.OnGuiEntry(tipDisplay);
        }

        public IVectorLineWrapper SAILS { get; private set; }

        public IVectorLineWrapper VL2DScreen { get; private set; }

        public IVectorLineWrapper Current { get; private set; }


        /// <summary>
        /// Renders the main 3D layer after late update and then clears it. Reset runs even when
        /// Render throws, so every queued line has to be issued again each frame. A
        /// MissingComponentException is ignored silently, and any other exception is logged.
        /// </summary>
        public void AfterLateUpdate()
        {
            try
            {
                VL3D.Render(true);
            }
            catch (MissingComponentException)
            {
            }
            catch (Exception e)
            {
                AdvLogger.LogException("Unhandled exception in VL3D.Render()", e, LogOptions._AlertDevInGame);
            }

            VL3D.Reset();
        }

        /// <summary>
        /// Renders and clears the 2D screen layer, then the SAILS 3D layer. Each render is guarded
        /// on its own, so a failure in one does not stop the other. A NullReferenceException from
        /// SAILS goes only to the developer log.
        /// </summary>
        public void Update([CanBeNull] ITimeStep t)
        {
            try
            {
                VL2DScreen.Render();
            }
            catch (MissingComponentException)
            {
            }
            catch (Exception e)
            {
                AdvLogger.LogException("Unhandled exception in VL2DScreen.Render()", e, LogOptions._AlertDevInGame);
            }

            VL2DScreen.Reset();

            try
            {
                SAILS.Render(true);
            }
            catch (MissingComponentException)
            {
            }
            catch (NullReferenceException)
            {
                //  No idea why this happens, only once during a livegame, and then
                // never again. Pasting here to aid to debugging if something does go wrong

                AdvLogger.LogInfo(
                    "NullReferenceException exception in SAILS.Render(). We expect this once, and ignore it.", LogOptions.OnlyInDeveloperLog);
            }
            catch (Exception e)
            {
                AdvLogger.LogException("Unhandled exception in SAILS.Render()", e, LogOptions._AlertDevInGame);
            }

            SAILS.Reset();
        }

        /// <summary>
        /// Same render-then-reset cycle for the fixed-update 3D layer, run on the fixed-update
        /// event, so it shows the lines queued while Current was VL3DFU.
        /// </summary>
        public void FixedUpdate([CanBeNull] ITimeStep t)
        {
            try
            {
                VL3DFU.Render(true);
            }
            catch (MissingComponentException)
            {
            }
            catch (Exception e)
            {
                AdvLogger.LogException("Unhandled exception in VL3DFU.Render()", e, LogOptions._AlertDevInGame);
            }

            VL3DFU.Reset();
        }

        /// <summary>
        /// Builds each layer as a discrete Vectrosity line, in which every pair of points forms a
        /// separate segment. The initial point-list capacities are 15000, 5000, 15000 and 5000. The
        /// three 3D lines use Draw3D and are wrapped with false, and the screen line is wrapped
        /// with true.
        /// </summary>
        public void Make([NotNull] ICamTrans camTrans)
        {
            //Main 3D Vector Lines
            VectorLine line;
            line = new VectorLine("VL3DWrapper Line", new List<Vector3>(15000), null, 1, LineType.Discrete, Joins.None)
            {
                material = R_VectorLines.ThreeDLineMaterial.Get()
            };
            line.Draw3D();

            VL3D = new VectorLineWrapper(camTrans, line, false);

            //Fixed-Update 3D Vector Lines
            line = new VectorLine("VL3DFuWrapper Line", new List<Vector3>(5000), null, 1, LineType.Discrete, Joins.None)
            {
                material = R_VectorLines.ThreeDLineMaterial.Get()
            };
            line.Draw3D();

            VL3DFU = new VectorLineWrapper(camTrans, line, false);

            //SAILS 3D VECTOR LINES
            line = new VectorLine("SAILS Line", new List<Vector3>(15000), null, 1, LineType.Discrete, Joins.None)
            {
                material = R_VectorLines.ThreeDLineMaterialNormal.Get()
            };
            line.Draw3D();

            SAILS = new VectorLineWrapper(camTrans, line, false);

            //Main 2D Screen coordinate Vector Lines. 

            line = new VectorLine("VL2DScreen Line", new List<Vector2>(5000), null, 1, LineType.Discrete, Joins.None);
            line.Resize(5000);
            VL2DScreen = new VectorLineWrapper(camTrans, line, true);
            // Queues one cyan segment from the origin to (1, 1) and renders it at once, before any
            // frame event has run.
            VL2DScreen.Line(Vector2.zero, Vector2.one, Color.cyan, 2, true);
            VL2DScreen.Render();
        }
    }
}
