namespace SeltaVel.Core.Text
{
    using UnityEngine;

    /// <summary>
    /// A collection of strings to be shown to the user upon the decided interaction
    /// </summary>
    public class InteractionReturn
    {
        /// <summary>
        /// Readonly, but each constructor sets it again, which is allowed inside a constructor.
        /// </summary>
        private readonly float _timeStamp = Time.time;

        /// <summary>
        /// Fixed capacity of 50 lines; lines beyond that are dropped without error.
        /// </summary>
        private readonly string[] _strings = new string[50];

        private int _count;

        /// <summary>
        /// is this result up to date? True if it was created less than 0.1 seconds ago
        /// </summary>
        public bool InformationIsCurrent => Time.time - _timeStamp < 0.1f;

        public string SpecialNameField { get; set; }

        public string SpecialBasicDescriptionField { get; set; }

        public bool InfoOnly { get; set; }

        /// <summary>
        /// Indexes from _count to 49 stay null and GetString returns "" for them; 50 or more throws
        /// IndexOutOfRangeException.
        /// </summary>
        public InteractionReturn()
        {
            _count = 0;
            _timeStamp = Time.time;
            SpecialNameField = "";
            SpecialBasicDescriptionField = "";
        }

        /// <summary>
        /// More than 50 strings leaves the object empty, not truncated.
        /// </summary>
        public InteractionReturn(params string[] newStrings)
        {
            if (newStrings.Length > 50)
            {
                return;
            }

            for (var ii = 0; ii < newStrings.Length; ii++)
            {
                _strings[ii] = newStrings[ii] ?? "";
            }

            _count = newStrings.Length;
            _timeStamp = Time.time;
            SpecialNameField = "";
            SpecialBasicDescriptionField = "";
        }

        /// <summary>
        /// A null argument is stored, but GetString still returns "".
        /// </summary>
        public InteractionReturn(string singleString)
        {
            _strings[0] = singleString;
            _count = 1;
            _timeStamp = Time.time;
            SpecialNameField = "";
            SpecialBasicDescriptionField = "";
        }

        public int Count() => _count;

        /// <summary>
        /// lines of text, 0=top
        /// </summary>
        public string GetString(int ii)
        {
            // Markup pairs become Unity rich-text tags; "<!" and "!>" give red bold, for example
            // "<!Low!>" becomes "<color=red><b>Low</b></color>".
            var rep = _strings[ii] ?? "";

            // rep bold symbols...
            /* replace the control with:
             * "<color=red><b>" 
             * "</b></color>" 
             * 
             *  and << and >> with "<color=cyan><i>" and "</i></color>" 
             *  and "<*" and "*>" with "<color=lime><b>" "</b></color>" 
             *  and "<&" and "&>" with "<color=grey>" "</color>" */

            rep = rep.Replace("<!", "<color=red><b>");
            rep = rep.Replace("!>", "</b></color>");
            rep = rep.Replace("<<", "<color=cyan><i>");
            rep = rep.Replace(">>", "</i></color>");
            rep = rep.Replace("<*", "<color=lime><b>");
            rep = rep.Replace("*>", "</b></color>");
            rep = rep.Replace("<&", "<color=grey>");
            rep = rep.Replace("&>", "</color>");

            return rep;
        }

        /// <summary>
        /// Returns this so calls can be chained.
        /// </summary>
        public InteractionReturn AddExtraLine(string newString)
        {
            if (_count >= 50)
            {
                return this;
            }

            _strings[_count++] = newString ?? "";
            return this;
        }

        /// <summary>
        /// Add a string, it will be inserted at the top of the list
        /// </summary>
        public InteractionReturn AddExtraLineAtTop(string newString)
        {
            if (_count >= 50)
            {
                return this;
            }

            // Shifts from the end downward so no line is overwritten before it is moved; at _count
            // 49 the last line lands in index 49.
            for (var ii = _count - 1; ii >= 0; ii--)
            {
                _strings[ii + 1] = _strings[ii];
            }

            _strings[0] = newString ?? "";
            _count++;

            return this;
        }
    }
}
