/*
 * Declares one call, ThisRect, which hands the implementer a Unity Rect.
 */
using UnityEngine;

namespace SeltaVel.Ftd.LearningMaterial.LearningHelp
{
    public interface IHighlight
    {
        void ThisRect(Rect r);
    }
}
