/*
 * Writes values in sequence to a double-array store, with delimiter open and close markers given
 * by object or by int type. Most writers come in two overloads, with and without an int id, and
 * ElementsUsed is returned as an Incrementor.
 */
using System;

namespace SeltaVel.Core.Serialisation.AsDouble
{
    public interface IToDisk
    {
        Incrementor ElementsUsed { get; }

        void AddDelimiterClose(object type);

        void AddDelimiterClose(int type);

        void AddDelimiterOpen(object type);

        void AddDelimiterOpen(int type);

        void WriteNextBool(bool b);

        void WriteNextBool(int id, bool b);

        void WriteNextFloat(float f);

        void WriteNextFloat(int id, float f);

        void WriteNextDouble(double d);

        void WriteNextDouble(int id, double d);

        void WriteNextGuid(int id, Guid guid);

        void WriteNextInt(int i);

        void WriteNextInt(int id, int i);

        void WriteNextString(int id, string str);

        void WriteNextString(string str);
    }
}
