using UnityEngine;

namespace SeltaVel.Core.Drawing
{

    /// <summary>
    ///     Unity scriptable object for style control at drawing time
    /// </summary>
    public class SO_VectorLines : ScriptableObject
    {
        public GUIStyle STYLE_UiButton = new GUIStyle();

        public GUIStyle Style_UiButtonHighlight = new GUIStyle();
    }
}
