using SeltaVel.Core.Help;

namespace SeltaVel.Core.Serialisation.AsDouble
{
    public class SuperSaver : ISuperSaver
    {
        public double[] Data = new double[1000];
        public double[] Header = new double[1000];

        public bool Writing { get; }

        /// <summary>
        ///     How many values are in the header
        /// </summary>
        /// <remarks>
        ///     Based on the _headersWritten variable. This variable is an int because a value of 0 is used as a convention to
        ///     mean that the array is empty from that position
        /// </remarks>
        private int _headersWritten = 0;
        /// <summary>
        ///     The position in the data array which has been written
        /// </summary>
        private int _datasWritten = 0;
        /// <summary>
        ///     Used to calculate the total lenght of the data
        /// </summary>
        private int _totalDataLength = 0;

        /// <summary>
        ///     Sets the state of the object, either writing or reading
        /// </summary>
        /// <param name="writing"></param>
        public SuperSaver(bool writing)
        {
            Writing = writing;
        }

        /// <summary>
        ///     If in write mode, writes out the current header position, if in read mode, test what the header position is and
        ///     what the string length is
        /// </summary>
        /// <returns></returns>
        public bool ReadWriteHeader(int i, ref int length)
        {
            if (Writing)
            {
                WriteHeader(i);
                return true;
            }
            return FindHeader(i, out length);
        }

        /// <summary>
        ///     When reading the header find the first occurance
        /// </summary>
        public bool FindHeader(int i, out int length)
        {
            for (var j = 0; (j + 1)*2 + 1 < Header.Length; j++)
            {
                if (Header[j*2] == i)
                {
                    var finalPos = (int) Header[(j + 1)*2 + 1];
                    _datasWritten = (int) Header[j*2 + 1];

                    if (finalPos == 0)
                    {
                        length = _totalDataLength - _datasWritten;
                    }
                    else
                    {
                        length = finalPos - _datasWritten;
                    }

                    return true;
                }
            }

            length = 0;
            return false;
        }

        /// <summary>
        ///     When writing output the first occurance of that ID
        /// </summary>
        public void WriteHeader(int i)
        {
            if (Writing)
            {
                Header[_headersWritten*2] = i;
                Header[_headersWritten*2 + 1] = _datasWritten;
                _headersWritten++;
            }
        }

        #region IntSaves

        public bool SaveLoadNext(bool b) => SaveLoadNext(b ? 1d : 0d) >= 0.5;

        public int SaveLoadNext(int i) => Rounding.DoubleToInt(SaveLoadNext((double)i));

        public float SaveLoadNext(float f) => (float)SaveLoadNext((double) f);

        public double SaveLoadNext(double d)
        {
            if (Writing)
            {
                Data[_datasWritten++] = d;
                return d;
            }
            return Data[_datasWritten++];
        }

        public bool HandleImportant(int id, bool b) => HandleImportant(id, b ? 1d : 0d) >= 0.5;

        public int HandleImportant(int id, int i) => Rounding.DoubleToInt(HandleImportant(id, (double) i));

        public float HandleImportant(int id, float f) => (float)HandleImportant(id, (double) f);


        public double HandleImportant(int id, double d)
        {
            if (Writing)
            {
                WriteHeader(id);
                Data[_datasWritten++] = d;
                return d;
            }
            if (FindHeader(id, out var length))
            {
                if (length >= 1) return Data[_datasWritten++];
            }

            return d;
        }

        public string HandleString(int headerId, string theString)
        {
            if (Writing)
            {
                WriteHeader(headerId);
                for (var i = 0; i < theString.Length; i++)
                {
                    Data[_datasWritten++] = theString[i];
                }

                return theString;
            }
            if (FindHeader(headerId, out var length))
            {
                theString = "";
                for (var l = 0; l < length; l++)
                    theString += (char) Data[_datasWritten++];

                return theString;
            }
            return theString;
        }

        public void SaveIdPair(int id, double value)
        {
            if (Writing)
            {
                Data[_datasWritten++] = id;
                Data[_datasWritten++] = value;
            }
        }

        public void LoadIdPair(out int id, out double value)
        {
            id = (int) Data[_datasWritten++];
            value = Data[_datasWritten++];
        }
        #endregion

        /// <summary>
        ///     Saves a set of doubles to an array
        /// </summary>
        public void Serialise(System.Collections.Generic.List<double> list, int objectId)
        {
            list.Add(objectId); // The Id of the position
            list.Add(_headersWritten*2); // How many numbers in the header
            list.Add(_datasWritten); // How many numbers in this sequence
            if (_headersWritten != 0)
                for (var i = 0; i < _headersWritten*2; i++)
                    list.Add(Header[i]); // Each number in the sequence added turn by turn
            for (var i = 0; i < _datasWritten; i++)
                list.Add(Data[i]);
        }

        /// <summary>
        ///     Loads a set of doubles to an array
        /// </summary>
        /// <param name="fullPacket"></param>
        /// <param name="startFrom"></param>
        public void Deserialise(double[] fullPacket, int startFrom)
        {
            var objectId = fullPacket[startFrom++];
            var headersWritten = (int) System.Math.Round(fullPacket[startFrom++]);
            var datasWritten = (int) System.Math.Round(fullPacket[startFrom++]);

            if (headersWritten < 0 || datasWritten < 0 ||
                headersWritten > Header.Length || datasWritten > Data.Length ||
                (long) startFrom + headersWritten + datasWritten > fullPacket.Length)
            {
                throw new System.ArgumentException($"Packet {objectId} declares a header of {headersWritten} and data of {datasWritten} values which do not fit the packet or buffers");
            }

            for (var i = 0; i < headersWritten; i++)
                Header[i] = fullPacket[startFrom++];
            System.Array.Clear(Header, headersWritten, Header.Length - headersWritten); // No header of an earlier packet stays findable.
            for (var i = 0; i < datasWritten; i++)
                Data[i] = fullPacket[startFrom++];

            _totalDataLength = datasWritten;
        }

        /// <summary>
        ///     Converts this object into reading mode and loads the data data from itself
        /// </summary>
        /// <returns></returns>
        public SuperSaver ConvertToReader()
        {
            var reader = new SuperSaver(false);
            var list = new System.Collections.Generic.List<double>();
            Serialise(list, 0);
            reader.Deserialise(list.ToArray(), 0);
            return reader;
        }
    }
}
