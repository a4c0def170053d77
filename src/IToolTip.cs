/*
 * A tooltip that reports the size it needs, draws at a given size, and exposes its style, content
 * flag, info-only flag and a hash string.
 */
using UnityEngine;

namespace SeltaVel.Core
{
    public interface IToolTip
    {
        GUIStyle BoxStyle { get; }

        Vector2 SizeNeeded();

        void Draw(Vector2 fullSize);

        bool InfoOnly { get; }

        /// <summary>
        /// An optional fractional screen position that overrides default placement.
        /// </summary>
        Vector2? FractionalPositionOverride { get; set; }

        bool HasContent { get; }

        string GetHashString();
    }
}
