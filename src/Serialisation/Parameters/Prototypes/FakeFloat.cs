/*
 * A float property that stores nothing: Set is ignored and every read returns 0. Unlike Prop, it
 * neither registers with a Data nor takes bytes.
 */
using SeltaVel.Core.Serialisation.Bytes;

namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
    public class FakeFloat : IProp<float>
    {
        public void Set(float value)
        {
        }

        public float Get()
        {
            return 0;
        }

        public float GetMax()
        {
            return 0;
        }

        public float LoadedValue {
            get { return 0; }
        }

        public uint StartElement { get; set; }
        public byte ElementCount { get; set; }
    }
}
