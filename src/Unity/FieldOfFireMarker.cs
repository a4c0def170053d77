using UnityEngine;

namespace SeltaVel.Core.Unity
{
    /// <summary>
    /// The marker component on the "field of fire markers" prefab (R_Core). SeltaVel.Core calls no
    /// member of it.
    /// </summary>
    public interface IFieldOfFireMarker
    {
    }

    public class FieldOfFireMarker : MonoBehaviour, IFieldOfFireMarker
    {
    }
}
