/*
 * Stores a float quantised to a step between min and max, keeping only the step index in as few
 * little-endian bytes as the range needs. Set clamps and rounds the value, and Get rebuilds it as
 * min + step × index.
 */
using System;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Serialisation.Bytes;

namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
    public class PropFloat : Prop<float>
    {
        readonly float _min;
        readonly float _max;
        readonly float _step;

        int OurStep
        {
            get { return (int) ByteConversion.ConvertOut(this._data.array, this.StartElement, this.ElementCount); }
            set { ByteConversion.ConvertIn(this._data.array, this.StartElement, this.ElementCount, (uint) value); }
        }

        public override float GetMax()
        {
            return this._max;
        }

        public PropFloat(IData data, float min, float max, float step, float defaultValue, IProp<float> existing)
            : base(data)
        {
            this._min = min;
            this._max = max;
            this._step = step;

            // For example, min 0, max 10 and step 0.1 give 100 steps and one byte, while max 1000
            // gives 10000 steps and two bytes. range is an int, so it needs at most four bytes,
            // which is within ConvertIn's limit.
            var range = (int) Math.Round((max - min)/step, 0);

            this.ElementCount = (byte) ByteConversion.ElementsNeeded((ulong) range);

            data.UsedElements += this.ElementCount;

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

        public override void Set(float value)
        {
            value = Math.Min(this._max, Math.Max(value, this._min));

            // For example, with min 0 and step 0.1, Set(3.14) stores 31, so Get returns about 3.1.
            this.OurStep = (int) Math.Round((value - this._min)/this._step, 0);
        }

        public override float Get()
        {
            return this._min + (this._step*this.OurStep);
        }
    }
}
