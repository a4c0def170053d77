/*
 * Draws an animated arrow gif over a GUI rectangle, advancing its frames by unscaled frame time.
 */
using SeltaVel.Core.Constants;
using SeltaVel.Core.Gifs.Reader;
using UnityEngine;

namespace SeltaVel.Ftd.LearningMaterial.LearningHelp
{
    public class Highlight : IHighlight
    {
        GifReaderResources _gif;

        public Highlight()
        {
            // The gif is loaded only when in game; otherwise the field stays null.
            if (Get.IsInGame)
                _gif = new GifReaderResources("Gifs/Misc/Highlight Arrows");
        }

        public void ThisRect(Rect r)
        {
            GUI.DrawTexture(r, _gif.NextImage(Time.unscaledDeltaTime));
        }
    }
}
