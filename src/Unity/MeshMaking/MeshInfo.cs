/*
 * Holds one renderable's mesh, material, color and its position and rotation relative to a
 * mesh-making origin, plus an optional timeout. The SetAdjPos methods compute that offset on the
 * first call and keep it until called with force. MeshMakerMaterial later builds a TRS matrix from
 * AdjPos, AdjRot and AdjScale.
 */
using SeltaVel.Core.AssetReadWrite.Obj;
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.Core.Returns;
using SeltaVel.Core.Returns.Colors;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using UnityEngine;

namespace SeltaVel.Core.Unity.MeshMaking
{
    public class MeshInfo
    {
        public MeshInfo(ComponentId materialComponent, IMaterialFinder materialFinder)
        {
            MaterialReference = materialComponent;
            MaterialFinder = materialFinder;
        }

        private ISafeMesh _mesh;
        public ISafeMesh Mesh
        {
            get => _mesh;
            set
            {
                _mesh = value;
                // VertexCount is read only when a mesh is assigned, so it is the count at that
                // moment; null gives 0.
                VertexCount = _mesh?.VertCount ?? 0;
            }
        }

        public int VertexCount { get; private set; } = 0;
        public Vector3 AdjPos { get; set; }
        public Quaternion AdjRot { get; set; } = Quaternion.identity;
        public Vector3 AdjScale { get; set; } = Vector3.one;
        public IRenderableInMeshMaker ObjToRender { get; set; }
        public IColorReturn Color { get; set; } = new ColorReturnConstant(UnityEngine.Color.white);
        /// <summary>
        /// Set from Color.Color each time MeshMakerMaterial.MakeMesh runs, even for infos that the
        /// vertex limit skips.
        /// </summary>
        public Color CurrentlyDisplayedColor = UnityEngine.Color.white;

        public ComponentId MaterialReference { get; set; } = null;
        public IMaterialFinder MaterialFinder { get; }

        /// <summary>
        /// -1 in both fields means no timeout.
        /// </summary>
        private float _timeOutDelay = -1;
        private float _timeOutTime = -1;

        public float TimeOutDelay
        {
            get
            {
                return _timeOutDelay;
            }
            set
            {
                _timeOutDelay = value;
                // The deadline is now plus the delay: with TimeCache 10 and delay 5 it becomes 15.
                _timeOutTime = GameTimer.Instance.TimeCache + _timeOutDelay;
            }
        }

        /// <summary>
        /// Guards the SetAdjPos methods so the offset is computed only on the first call unless
        /// force is passed; SetAdjPosAndRotToZero also sets it.
        /// </summary>
        bool _set = false;

        public void Found()
        {
            // Pushes the deadline forward by a full delay, so an info that keeps being found does
            // not time out.
            if (_timeOutDelay != -1) _timeOutTime = GameTimer.Instance.TimeCache + _timeOutDelay;
        }

        public bool HasTimedOut()
        {
            // -1 means no timeout function
            if (TimeOutDelay == -1)
            {
                return false;
            }

            // Strictly greater: with a deadline of 15 the info counts as timed out only once
            // TimeCache passes 15.
            return GameTimer.Instance.TimeCache > _timeOutTime;
        }

        public void SetAdjPosAndRot(Transform originTransform, bool force = false)
        {
            if (!_set | force)
            {
                _set = true;

                // Expresses the object's world position in the origin's local space; AdjRot is the
                // inverse origin rotation times the object rotation.
                AdjPos = originTransform.InverseTransformPoint(ObjToRender.GameWorldPosition);
                AdjRot = Quaternion.Inverse(originTransform.rotation) * ObjToRender.GameWorldRotation;
            }
        }

        public void SetAdjPosAndRot(Vector3 originPosition, Quaternion originRotation, bool force = false)
        {
            if (!_set | force)
            {
                _set = true;

                AdjPos = Transforms.GlobalToLocal(ObjToRender.GameWorldPosition, originPosition, originRotation);
                AdjRot = Quaternion.Inverse(originRotation) * ObjToRender.GameWorldRotation;
            }
        }

        public void SetAdjPosAndRotLocalFrame(Vector3i localPosition, Quaternion localRotation, bool force = false)
        {
            if (!_set | force)
            {
                _set = true;

                // Works in local coordinates: the offset is rotated back by the inverse of
                // localRotation and the object's own rotation is dropped; the variant below keeps
                // it.
                AdjPos = Quaternion.Inverse(localRotation) * (ObjToRender.LocalPosition - localPosition);
                AdjRot = Quaternion.identity;
            }
        }

        public void SetAdjPosAndRotLocalFrameWithOrientation(Vector3i localPosition, Quaternion localRotation, bool force = false)
        {
            if (!_set | force)
            {
                _set = true;

                AdjPos = Quaternion.Inverse(localRotation) * (ObjToRender.LocalPosition - localPosition);
                AdjRot = Quaternion.Inverse(localRotation) * ObjToRender.LocalRotation;
            }
        }

        public void SetAdjPosAndRotToZero()
        {
            _set = true;
            AdjPos = Vector3.zero;
            AdjRot = Quaternion.identity;
        }
    }
}
