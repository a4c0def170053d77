/*
 * Two small MonoBehaviours: one destroys its GameObject after a delay, the other moves its
 * transform to the scene root on Start.
 */
using UnityEngine;

namespace SeltaVel.Core.Unity
{
    public class TimedObjectDestructor : MonoBehaviour
    {

        public float timeOut = 1.0f;
        public bool detachChildren;

        public void Start()
        {
            // The method is named as a string, so renaming DestroyNow breaks this call.
            Invoke("DestroyNow", timeOut);
        }

        public void DestroyNow()
        {
            if (detachChildren)
            {
                transform.DetachChildren();
            }
            Object.DestroyObject(gameObject);
        }
    }

    public class Unparent : MonoBehaviour
    {

        public void Start()
        {
            transform.parent = null;
        }

        public void Main()
        {
        }
    }
}
