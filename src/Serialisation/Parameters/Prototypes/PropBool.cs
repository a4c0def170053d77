/*
 * A one-byte boolean property inside a Data buffer, read and written through ByteConversion at
 * StartElement. The constructor reserves its byte, then does one of three things: copies an
 * existing property's loaded value, reads the stored byte while loading, or writes the default.
 */
namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
    using SeltaVel.Core.Serialisation.Bytes;

    public class PropBool : Prop<bool>
    {
        public bool ourBool
        {
            get { return ByteConversion.ConvertOut(this._data.array, this.StartElement); }
            set { ByteConversion.ConvertIn(this._data.array, this.StartElement, value); }
        }

        public override bool GetMax()
        {
            return true;
        }

        public PropBool(IData data, bool defaultValue, IProp<bool> existing) : base(data)
        {
            this.ElementCount = 1;
            data.UsedElements += this.ElementCount;

            if (existing != null)
            {
                this.Set(existing.LoadedValue);
            }
            else if (data.Loading)
            {
                // LoadedValue is set only here, from the stored byte.
                this.LoadedValue = this.Get();
            }
            else
            {
                this.Set(defaultValue);
            }
        }

        public override void Set(bool value)
        {
            this.ourBool = value;
        }

        public override bool Get()
        {
            return this.ourBool;
        }
    }
}
