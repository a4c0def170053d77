/*
 * A float property kept at full precision as four raw BitConverter bytes, with no range or
 * quantising, so GetMax reports positive infinity.
 */
using SeltaVel.Core.Serialisation.Bytes;

namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{

    public class PropFloatConstant : Prop<float>
    {
        public override float Get()
        {
            return ByteConversion.ConvertOutFloat(this._data.array, this.StartElement);
        }

        public override void Set(float newValue)
        {
            ByteConversion.ConvertInFloat(this._data.array, this.StartElement, newValue);
        }

        public override float GetMax()
        {
            return float.PositiveInfinity;
        }

        public PropFloatConstant(IData data, float defaultValue, IProp<float> existing) : base(data)
        {
            // The four bytes are reserved before the branches below write or read them at
            // StartElement.
            this.ElementCount = 4;
            this._data.UsedElements += this.ElementCount;

            if (existing != null)
            {
                this.Set(existing.LoadedValue);
            }
            else if (this._data.Loading)
            {
                this.LoadedValue = this.Get();
            }
            else
            {
                this.Set(defaultValue);
            }
        }
    }


}
