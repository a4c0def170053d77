/*
 * Holds an editable list of numbers, starting as 1, 5, 10, 20 and 50.
 */
using System.Collections.Generic;

namespace SeltaVel.Core.Widgets
{
    public class NumberList
    {
        public List<float> Numbers = new List<float>() { 1, 5, 10, 20, 50 };
    }
}
