/*
 * Encodes a DeadState array as one digit character per element, or as "=value,count" when all
 * elements share one value and there are more than four. Deserialize reverses both forms.
 */
using System;

namespace SeltaVel.Core.JsonPlus.Converters
{
    public static class DeadStateArrayExtensions
    {
        public static DeadState[] Deserialize(string s)
        {
            if(s.StartsWith("="))
            {
                string[] s2 = s.TrimStart('=').Split(',');
                if(s2.Length < 2) return null;
                DeadState state; int num;
                // A malformed run form returns null rather than throwing; Enum.TryParse accepts
                // the numeric value that Serialize writes.
                if(!Enum.TryParse(s2[0], out state) || !int.TryParse(s2[1], out num)) return null;
                DeadState[] dstemp = new DeadState[num];
                for(int i = 0; i < num; i++) dstemp[i] = state;
                return dstemp;
            }
            else
            {
                DeadState[] dstemp = new DeadState[s.Length];
                for(int i = 0; i < dstemp.Length; i++) dstemp[i] = (DeadState)(byte)(s[i] - '0');
                return dstemp;
            }
        }
        
        public static string Serialize(this DeadState[] self)
        {
            DeadState lastState = DeadState.Alive;
            int consecCount = 0;
            char[] chars = new char[self.Length];

            for(int i = 0; i < self.Length; i++)
            {
                chars[i] = (char)((byte)self[i] + '0');
                if(self[i] != lastState) { lastState = self[i]; consecCount = 0; }
                consecCount++;
            }

            // consecCount equals the length only when no element differs from the first. For
            // example, five elements of value 2 give "=2,5", while four such elements stay "2222".
            if(consecCount == chars.Length && consecCount > 4)
            {
                return String.Format("={0},{1}", (byte)lastState, consecCount);
            }

            return new string(chars);
        }
    }
}
