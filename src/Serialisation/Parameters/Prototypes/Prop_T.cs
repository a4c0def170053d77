/*
 * Base for properties stored in a Data buffer. Construction records the current UsedElements as
 * StartElement and registers the property, so each subclass must then add its ElementCount to
 * UsedElements to reserve its bytes.
 */
using SeltaVel.Core.Serialisation.Bytes;

namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
    public abstract class Prop<T> : IProp<T>
    {
        protected IData _data;

        protected Prop(IData data)
        {
            this._data = data;
            this.StartElement = data.UsedElements;
            data.Properties.Add(this);
        }


        public T LoadedValue { get; protected set; }

        public abstract T Get();

        public abstract void Set(T newValue);

        public abstract T GetMax();

        public uint StartElement { get; set; }
        public byte ElementCount { get; set; }
    }


}
