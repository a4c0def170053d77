/*
 * Holds a versioned byte buffer and the Prop objects laid out in it. Each version has a creator
 * action. CallCreator clears the property list and UsedElements and then runs one creator, during
 * which each Prop built on this Data takes the next free offset. TryLoad copies stored bytes in
 * and runs the best-matching creator with Loading set; when that was not the newest version, it
 * then runs the newest creator as well. Finalising trims array to UsedElements, and IncreaseSize
 * grows one property in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Serialisation.Bytes;



namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
    public abstract class Data<TVersion> : IData
    {
        public abstract bool FindBestCreator(TVersion version, out Action bestCreator);

        private Action LatestCreator => this.Creators.Values.Last();


        protected Dictionary<TVersion, Action> Creators = new Dictionary<TVersion, Action>();

        public         List<IProp>             Properties  { get; } = new List<IProp>();
        public byte[] array { get; set; }

        public uint UsedElements { get; set; }

        public bool Loading { get; set; }


        protected Data()
        {
            // Initial working buffer, trimmed once a creator finalises.
            this.array = new byte[1000];
        }

        private void ResizeByteArray()
        {
            byte[] bytes = new byte[this.UsedElements];

            for (int iii = 0; iii < this.UsedElements; iii++)
            {
                bytes[iii] = this.array[iii];
            }

            this.array = bytes;
        }


        private void PutInBytes(byte[] bytes)
        {
            // A shorter input is copied over the front of the existing buffer, leaving the
            // buffer's later bytes in place; an equal or longer input replaces the buffer.
            if (bytes.Length < this.array.Length)
            {
                for (int iii = 0; iii < bytes.Length; iii++)
                {
                    this.array[iii] = bytes[iii];
                }
            }
            else
            {
                this.array = new byte[bytes.Length];
                bytes.CopyTo(this.array, 0);
            }
        }

        public void TryLoad(byte[] bytes, TVersion version)
        {

            Action handler;

            if (this.FindBestCreator(version, out handler))
            {
                this.PutInBytes(bytes);
                var lastPair = this.Creators.Last();
                // Trimming happens here only when the stored version is already the newest.
                this.CallCreator(handler, true, EqualityComparer<TVersion>.Default.Equals(lastPair.Key, version));

                if (!EqualityComparer<TVersion>.Default.Equals(lastPair.Key, version))
                {
                    this.CallCreator(lastPair.Value, false, true);
                }
            }
            else
            {
                // When no creator exists at or below the stored version, the bytes are ignored and
                // defaults are built instead.
                this.CallCreator(this.LatestCreator, false, true);
            }
        }

        public void Initialise()
        {
            this.CallCreator(this.LatestCreator, false, true);
        }

        private void CallCreator(Action creator, bool isLoading, bool finalise)
        {
            this.UsedElements = 0;
            this.Loading        = isLoading;
            this.Properties.Clear();
            creator.Invoke();
            if (finalise)
            {
                this.ResizeByteArray();
            }

            this.Loading = false;
        }

        public void IncreaseSize(IProp ourProperty, int newSize)
        {
            this.array = DataHelp.AddNewBytes(this.array, (int) ourProperty.StartElement, ourProperty.ElementCount, newSize);

            var diff = newSize - ourProperty.ElementCount;

            // Properties that start after the grown one shift by diff. For example, a property at
            // 10 with 10 bytes grown to 30 moves a neighbour at 20 to 40.
            foreach (var t in this.Properties.Where(t => t != ourProperty && t.StartElement > ourProperty.StartElement))
            {
                t.StartElement += (uint) diff;
            }

            ourProperty.ElementCount += (byte) diff;
        }
    }
}
