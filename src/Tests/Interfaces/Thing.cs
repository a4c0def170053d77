/*
 * Thing implements IThing with two auto-properties, and Runner's constructor creates a Thing and
 * sets B1 through the interface.
 */
namespace SeltaVel.Core.Tests.Interfaces
{
    public class Thing : IThing
    {
        public bool B2
        {
            get;
            set;
        }

        public bool B1
        {
            get;
            set;
        }
    }

    public class Runner
    {
        public Runner()
        {
            IThing thing = new Thing();

            thing.B1 = true;
        }
    }
}
