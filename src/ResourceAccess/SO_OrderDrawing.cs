/*
 * Settings asset that holds the text style for map order labels. On load it applies the current
 * primary font size, then subscribes to UI settings changes so the size follows later updates.
 */
using SeltaVel.Core.Constants;
using SeltaVel.Core.Timing;
using UnityEngine;

// ReSharper disable InconsistentNaming

namespace SeltaVel.Core.ResourceAccess
{
   public class SO_OrderDrawing : ScriptableObject, IScriptableObject
   {
      public GUIStyle STYLE_MapOrderDrawerText = new GUIStyle();

      public void OnLoaded()
      {
         ChangeFontSize(Get.UserInput.PrimaryFontSize);
         // Registers again on each call, so OnLoaded is meant to run once per asset, as
         // ScriptableObjectLoader does.
         GameEvents.UiSettingsRedefined.RegWithEvent(s => ChangeFontSize(s.FontSize));
      }

      private void ChangeFontSize(int fontSize)
      {
         STYLE_MapOrderDrawerText.fontSize = fontSize;
      }
   }
}
