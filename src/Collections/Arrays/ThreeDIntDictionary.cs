/*
 * Int-valued ThreeDDictionary that can test a cell against a value while ignoring its sign.
 */
using UnityEngine;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Timing;

namespace SeltaVel.Core.Collections.Arrays
{
    public class ThreeDIntDictionary : ThreeDDictionary<int>
    {
        public ThreeDIntDictionary(int capacityPerAxis = 128) : base(capacityPerAxis)
        {

        }

        /// <summary>
        /// Returns true when the stored value equals value or -value, with positive telling which;
        /// a stored -5 tested against value 5 gives true and positive false. A missing cell gives
        /// false with positive true.
        /// </summary>
        public bool KeyExistsAndValueEqualsUpToSign(int x, int y, int z, int value, out bool positive)
        {
            bool b = TryRead(x, y, z, out int num);
            if (b)
            {
                if (num == value)
                {
                    positive = true;
                    return true;
                }
                if (num == -value)
                {
                    positive = false;
                    return true;
                }
            }
            positive = true;
            return false;
        }
    }
}
