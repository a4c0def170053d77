/*
 * Wraps a polled boolean condition and raises KeyPressed each time a check finds that condition
 * true.
 */
namespace SeltaVel.Core.Unity
{
    public class KeyPressEvent
    {
        public delegate void DKeyPressEvent();

        /// <summary>
        /// Starts with an empty handler, so invoking the event needs no null check even when
        /// nothing has subscribed.
        /// </summary>
        public event DKeyPressEvent KeyPressed = delegate { };

        public KeyPressEvent(System.Func<bool> condition)
        {
            fnCondition = condition;
        }

        public KeyPressEvent()
        {

        }

        public System.Func<bool> fnCondition { get; set; }


        public void CheckAndCallEvents()
        {
            // An event built without a condition stays silent until fnCondition is assigned.
            if (fnCondition != null)
            {
                if (fnCondition())
                {
                    KeyPressed();
                }
            }
        }

    }
}
