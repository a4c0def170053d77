/*
 * Provides shared key events that a listener component polls once per frame. Game code subscribes
 * to the static instances, and the listener's Update evaluates each condition and fires the
 * matching handlers.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Core.Unity
{
    public static class KeyPressEvents
    {
        /// <summary>
        /// Function keys fire on the frame the key goes down and Escape on the frame it is
        /// released. ScreenShot, SpeedUpTime, SlowDownTime and Benchmarker start with no condition,
        /// so they never fire until one is assigned.
        /// </summary>
        public static KeyPressEvent
            _F1 = new KeyPressEvent(() => Input.GetKeyDown(KeyCode.F1)),
            _F2 = new KeyPressEvent(() => Input.GetKeyDown(KeyCode.F2)),
            _F3 = new KeyPressEvent(() => Input.GetKeyDown(KeyCode.F3)),
            _F5 = new KeyPressEvent(() => Input.GetKeyDown(KeyCode.F5)),
            _F9 = new KeyPressEvent(() => Input.GetKeyDown(KeyCode.F9)),
            _F10 = new KeyPressEvent(() => Input.GetKeyDown(KeyCode.F10)),
            _F11 = new KeyPressEvent(() => Input.GetKeyDown(KeyCode.F11)),
            ScreenShot = new KeyPressEvent(),
            _ESC = new KeyPressEvent(() => Input.GetKeyUp(KeyCode.Escape)),
            SpeedUpTime = new KeyPressEvent(),
            SlowDownTime = new KeyPressEvent(),
            Benchmarker = new KeyPressEvent();
    }

    public class KeyPressListener : MonoBehaviour
    {
        private List<KeyPressEvent> Events = new List<KeyPressEvent>();

        public void Awake()
        {
            // The list is filled from the static instances, so every listener polls the same
            // events; two active listeners would each raise them in the same frame.
            Events = new List<KeyPressEvent>
            {
                KeyPressEvents._F1,
                KeyPressEvents._F2,
                KeyPressEvents._F3,
                KeyPressEvents._F5,
                KeyPressEvents._F9,
                KeyPressEvents._F10,
                KeyPressEvents._F11,
                KeyPressEvents.ScreenShot,
                KeyPressEvents._ESC,
                KeyPressEvents.SpeedUpTime,
                KeyPressEvents.SlowDownTime,
                KeyPressEvents.Benchmarker
            };
        }

        private void Update()
        {
            // Polling happens in Update because GetKeyDown and GetKeyUp are true only during the
            // one frame of the change.
            Events.ForEach(e => e.CheckAndCallEvents());
        }
    }
}
