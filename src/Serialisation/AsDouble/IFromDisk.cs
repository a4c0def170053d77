namespace SeltaVel.Core.Serialisation.AsDouble
{
    //Do not add variables to double arrays - the double array is a LOW LEVEL object and should not need to know the context

    public interface IFromDisk
    {
        /// <summary>
        /// NextReadElement tracks how far reading has got through ElementsUsed.
        /// </summary>
        int ElementsUsed { get; }

        int NextReadElement { get; }

        /// <summary>
        /// Returns the number of elements to the next delimiter of the same type, or the end of the array if there are none
        /// </summary>
        int ElementsToDelimiterIfThereIsOneOrEndOfArrayIfNot(object type);

        /// <summary>
        /// Returns the number of elements to the next delimiter of the same type, or the end of the array if there are none
        /// </summary>
        int ElementsToDelimiterIfThereIsOneOrEndOfArrayIfNot(int type);

        /// <summary>
        /// Check before reading further, once the read position may have reached ElementsUsed.
        /// </summary>
        bool EndReached();

        /// <summary>
        /// The bool result says whether a matching delimiter was found.
        /// </summary>
        bool FindDelimiterAndSpoolToIt(object type);

        bool FindDelimiterAndSpoolToIt(int type);

        /// <summary>
        /// Reads must follow the same order and types the matching writes used.
        /// </summary>
        bool GetNextBool(int id);

        /// <summary>
        /// The def overloads give a fallback value for the read.
        /// </summary>
        bool GetNextBool(int id, bool def);

        double GetNextDouble(int id);
        double GetNextDouble(int id, double def);

        /// <summary>
        /// The only read with no id; it pairs with WriteNextFloat(float).
        /// </summary>
        float GetNextFloat();

        float GetNextFloat(int id);

        float GetNextFloat(int id, float def);

        System.Guid GetNextGuid(int id);

        int GetNextInt(int id);

        int GetNextInt(int id, int def);

        string GetNextString(int id);

        /// <summary>
        /// Skips one float without returning it.
        /// </summary>
        void SkipFloat();
    }
}
