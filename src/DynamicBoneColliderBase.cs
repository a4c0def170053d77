/*
 * Base collider component that holds the shared direction, center and bound settings; its own
 * Collide never moves a particle.
 */
using UnityEngine;

public class DynamicBoneColliderBase : MonoBehaviour
{
    public enum Bound
    {
        Outside,
        Inside
    }

    public BoneDirection m_Direction = BoneDirection.Y;
    public Vector3 m_Center = Vector3.zero;
    public Bound m_Bound = Bound.Outside;

    public virtual bool Collide(ref Vector3 particlePosition, float particleRadius)
    {
        // Reports no contact; colliders that push particles override this.
        return false;
    }
}
