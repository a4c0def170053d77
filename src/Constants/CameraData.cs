/*
 * Caches a snapshot of a camera's position, rotation, global position and a CamTrans built from
 * it. UpdateData refreshes the snapshot, and a null camera resets the pose to the origin and
 * identity and makes IsValid false.
 */
using SeltaVel.Core.Cameras;
using SeltaVel.Core.UniverseRepresentation.Positioning;
using UnityEngine;

namespace SeltaVel.Core.Constants
{
    public class CameraData
    {
        public bool IsValid => null != Main;
        
        public Vector3 Position { get; private set; }
        public Quaternion Rotation { get; private set; }
        public Camera Main { get; private set; }
        public IGlobalPosition GlobalPosition { get; private set; }
		public CamTrans CameraTransformer { get; private set; }
        
        /// <summary>
        /// Position and Rotation are copied at the time of the call, so they go stale as the camera
        /// moves until UpdateData runs again; globalPosition is stored even when cam is null.
        /// </summary>
        public void UpdateData(Camera cam, IGlobalPosition globalPosition)
        {
            if (null != cam)
            {
                Main = cam;
                Position = cam.transform.position;
                Rotation = cam.transform.rotation;
                GlobalPosition = globalPosition;
                CameraTransformer = new CamTrans(cam);
            }
            else
            {
                Main = cam;
                Position = Vector3.zero;
                Rotation = Quaternion.identity;
                GlobalPosition = globalPosition;
                CameraTransformer = null;
            }
        }
    }
}
