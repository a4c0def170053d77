/*
 * A UTF-8 string property stored as a length byte followed by the bytes, inside a reserved span of
 * ElementCount bytes that RoundUp rounds up. Set trims the text to at most MaxBytes bytes. When
 * the span is too small, Set asks Data.IncreaseSize to widen it and shift the later properties.
 */
using System.Text;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Serialisation.Bytes;
using UnityEngine;

namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
    public class PropString : Prop<string>
    {
        // Largest byte length whose rounded size still fits in a byte.
        private const int MaxBytes = 246;

        public override string Get()
        {
            int length = this._data.array[this.StartElement];
            return Encoding.UTF8.GetString(this._data.array, (int) this.StartElement + 1, length);
        }

        public override void Set(string newValue)
        {

            newValue = Strings.ShortenString(newValue, 255, "");
            // Drops one char at a time, or both halves of a surrogate pair together, so no lone
            // surrogate is encoded.
            while (Encoding.UTF8.GetByteCount(newValue) > MaxBytes)
            {
                newValue = newValue.Substring(0, newValue.Length - (char.IsLowSurrogate(newValue[newValue.Length - 1]) ? 2 : 1));
            }
            byte[] newBytes = Encoding.UTF8.GetBytes(newValue);

            if (newBytes.Length + 1 > this.ElementCount)
            {
                this._data.IncreaseSize(this, RoundUp(newBytes.Length));
            }

            this._data.array[this.StartElement] = (byte) newBytes.Length;

            for (int iii = 0; iii < newBytes.Length; iii++)
            {
                this._data.array[this.StartElement + 1 + iii] = newBytes[iii];
            }
        }

        public override string GetMax()
        {
            return "";
        }

        public PropString(IData data, string defaultString, IProp<string> existing) : base(data)
        {
            if (existing != null)
            {
                this.ElementCount = (byte) RoundUp(Mathf.Min(Encoding.UTF8.GetByteCount(existing.LoadedValue), MaxBytes));
                this.Set(existing.LoadedValue);
            }
            else if (data.Loading)
            {
                // While loading, capacity is derived from the stored length byte through the same
                // RoundUp that Set uses for new text.
                this.ElementCount = (byte) RoundUp(this._data.array[this.StartElement]);
                this.LoadedValue  = this.Get();
            }
            else
            {
                this.ElementCount = (byte) RoundUp(Mathf.Min(Encoding.UTF8.GetByteCount(defaultString), MaxBytes));
                this.Set(defaultString);
            }

            // This is added after Set, so any growth made inside Set is counted too.
            data.UsedElements += this.ElementCount;
        }

        public static int RoundUp(int elements)
        {
            // Leaves at least four spare bytes beyond the text, one of which holds the length
            // byte. For example, RoundUp(5) and RoundUp(6) give 10, and RoundUp(7) gives 20.
            return Mathf.CeilToInt((elements + 4)/10f)*10;
        }
    }
}
