/*
 * Detects double clicks with shared static state: the same object, compared by reference, clicked
 * twice within half a second, with Shift or Ctrl clicks ignored. A variant also schedules a
 * delayed single-click callback, which is skipped when a double click on that object fired first.
 */
using System;

using SeltaVel.Core.Timing;
using SeltaVel.Core.Unity;

namespace SeltaVel.Core.Widgets
{
    public static class DoubleClicker
    {
        private static object _lastObject = null;
        private static RealTime _lastClickTime = new RealTime();
        private static readonly float _clickTime = 0.5f;
        private static object _lastDoubleClickFiredOn = null;

        public static bool Clicked(object o)
        {
            if (OptionsListener.ShiftHeld || OptionsListener.CtrlHeld)
                return false;

            if(o == null)
                return false;

            var c = false;

            if (_lastObject == o)
            {
                if (_lastClickTime.Since < _clickTime)
                {
                    c = true;
                }
            }

            // A double click then clears _lastObject, so a third quick click starts a new pair
            // instead of firing again.
            _lastObject = o;
            _lastClickTime.Now();

            if (c)
            {
                _lastDoubleClickFiredOn = _lastObject;
                _lastObject = null;
            }

            return c;
        }

        public static bool ClickedWithSingleClickCallback<T>(T o, Action<T> onSingle) where T : class
        {
            if (Clicked(o))
                return true;

            // The callback runs after 0.5 * 0.75 = 0.375 seconds.
            CoroutineLaunch.Invoke(() => CallThis(onSingle, o), _clickTime*0.75f);

            return false;
        }

        private static void CallThis<T>(Action<T> onSingle, T o) where T : class
        {
            if (_lastDoubleClickFiredOn == o)
            {
                _lastDoubleClickFiredOn = null;
                return;
            }

            onSingle(o);

            if (_lastObject == o)
                _lastClickTime.Unset();
        }
    }
}
