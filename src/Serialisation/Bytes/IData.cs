/*
 * A byte array with a count of used elements, a loading flag and a property list; IncreaseSize
 * takes one property and a size.
 */
using System.Collections.Generic;

namespace SeltaVel.Core.Serialisation.Bytes
{
    public interface IData
    {
        byte[] array { get; set; }

        uint UsedElements { get; set; }

        bool Loading { get; }

        List<IProp> Properties { get; }

        void IncreaseSize(IProp ourProperty, int size);
    }
}
