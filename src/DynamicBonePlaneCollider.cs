/*
 * Keeps a particle on one side of a plane that passes through the transform's center, using the
 * transform axis chosen by m_Direction as the normal, and draws that normal as a gizmo when
 * selected.
 */
using UnityEngine;

[AddComponentMenu("Dynamic Bone/Dynamic Bone Plane Collider")]
public class DynamicBonePlaneCollider : DynamicBoneColliderBase
{
    private void OnValidate()
    {
    }

    public override bool Collide(ref Vector3 particlePosition, float particleRadius)
    {
        // World up is the fallback if m_Direction matches none of X, Y or Z.
        Vector3 a = Vector3.up;
        switch (m_Direction)
        {
            case BoneDirection.X:
                a = base.transform.right;
                break;
            case BoneDirection.Y:
                a = base.transform.up;
                break;
            case BoneDirection.Z:
                a = base.transform.forward;
                break;
        }
        Vector3 b = base.transform.TransformPoint(this.m_Center);
        Plane plane = new Plane(a, b);
        // The signed distance is positive on the side the normal points to.
        float distanceToPoint = plane.GetDistanceToPoint(particlePosition);
        if (m_Bound == Bound.Outside)
        {
            if (distanceToPoint < 0f)
            {
                // Outside keeps particles on the positive side; subtracting normal times distance
                // moves the particle onto the plane, so a distance of -0.3 moves it 0.3 along the
                // normal.
                particlePosition = particlePosition - a * distanceToPoint;
                return true;
            }
        }
        else if (distanceToPoint > 0f)
        {
            particlePosition = particlePosition - a * distanceToPoint;
            return true;
        }
        return false;
    }

    private void OnDrawGizmosSelected()
    {
        if (!base.enabled)
        {
            return;
        }
        if (m_Bound == Bound.Outside)
        {
            Gizmos.color = Color.yellow;
        }
        else
        {
            Gizmos.color = Color.magenta;
        }
        Vector3 a = Vector3.up;
        switch (m_Direction)
        {
            case BoneDirection.X:
                a = base.transform.right;
                break;
            case BoneDirection.Y:
                a = base.transform.up;
                break;
            case BoneDirection.Z:
                a = base.transform.forward;
                break;
        }
        Vector3 a2 = base.transform.TransformPoint(this.m_Center);
        // The drawn line is one world unit long because the transform axes are unit length.
        Gizmos.DrawLine(a2, a2 + a);
    }
}
