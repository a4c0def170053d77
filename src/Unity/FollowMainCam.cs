/*
 * Keeps this object's pose matched to the main camera by copying its position and rotation every
 * frame.
 */
using SeltaVel.Core.Constants;
using UnityEngine;

namespace SeltaVel.Core.Unity {
    public class FollowMainCam : MonoBehaviour {
        public Transform mainCam;

        public void Update() {
            if (mainCam) {
                transform.position = mainCam.gameObject.transform.position;
                transform.rotation = mainCam.gameObject.transform.rotation;
            }
            else {
                // The camera is fetched again whenever the reference is missing or destroyed, and
                // copying resumes on the next frame.
                mainCam = Get.CamData.Main.gameObject.transform;
            }
        }
    }
}
