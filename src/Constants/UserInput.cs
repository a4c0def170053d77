/*
 * Combines cursor and key requests from two sources, the UI and the game, and applies the result
 * to Unity's cursor. Each of the two setters stores its flags and then calls SetCursor, so the
 * cursor lock reflects both sources together.
 */
using UnityEngine;

namespace SeltaVel.Core.Constants
{
    public class UserInput
    {
        private bool _uiShowCursor = false;
        private bool _uiDisableKeys = false;
        private bool _gameShowCursor = false;
        private bool _gameDisableKeys = false;

        private bool _playerWantsMouseLookInUi = false;

        public int PrimaryFontSize { get; set; } = 14;

        /// <summary>
        /// Mouse look is off while either source shows the cursor, unless the player wants mouse
        /// look in UI. Example: with the UI showing the cursor and the game not, it is off when the
        /// wish is false and on when it is true.
        /// </summary>
        public bool MouseLookEnabled => ((false == _uiShowCursor) || _playerWantsMouseLookInUi) && ((false == _gameShowCursor) || _playerWantsMouseLookInUi);

        public bool KeyControlsEnabled => false == _uiDisableKeys && false == _gameDisableKeys;

        public bool AllGameControlsEnabled => MouseLookEnabled && KeyControlsEnabled;

        public bool UiOpen => _uiShowCursor;

        /// <summary>
        /// This does not call SetCursor, so the cursor changes only at the next SetUiDisplayerState
        /// or SetGameControlOptions call.
        /// </summary>
        public void PlayerWantsMouseLookInUi(bool mouseLookDesired)
        {
            _playerWantsMouseLookInUi = mouseLookDesired;
        }

        public void SetUiDisplayerState(bool uiOpenSoShowMouseCursor, bool uiDisablingKeyControls = false)
        {
            _uiShowCursor = uiOpenSoShowMouseCursor;
            _uiDisableKeys = uiDisablingKeyControls;
            SetCursor();
        }

        public void SetGameControlOptions(bool gameShowMouseCursor, bool gameDisableKeys = false)
        {
            _gameShowCursor = gameShowMouseCursor;
            _gameDisableKeys = gameDisableKeys;
            SetCursor();
        }

        private void SetCursor()
        {
            // Locked and hidden while mouse look is on; free and visible otherwise.
            Cursor.lockState = MouseLookEnabled ? CursorLockMode.Locked : CursorLockMode.None;
            Cursor.visible = false == MouseLookEnabled;
        }
    }
}
