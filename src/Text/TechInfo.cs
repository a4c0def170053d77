/*
 * Builds a list of display entries for technical info, each either a plain statement or a name and
 * value pair. Every Add call returns the same TechInfo so calls can be chained. Each entry turns
 * << and >> markers into cyan bold rich text when it is built.
 */
namespace SeltaVel.Core.Text
{
    using System.Collections.Generic;

    public class TechInfo
    {
        public List<Element> Info { get; private set; }

        public TechInfo()
        {
            Info = new List<Element>();
        }

        public TechInfo AddStatement(string statement)
        {
            Info.Add(new Element(statement));
            return this;
        }

        public TechInfo AddSpec(string name, object value)
        {
            // value.ToString() runs immediately, so a null value throws here, and a value whose
            // text is empty is shown as a one-part statement.
            Info.Add(new Element(name, value.ToString()));
            return this;
        }

        public struct Element
        {
            public string name;
            public string value;

            /// <summary>
            /// Two alternate display styles available
            /// </summary>
            public bool TwoParts => value != "";

            public string OnePartStatement => name;

            public string PartA => name + ":";

            public string PartB => value;

            public Element(string name, string value)
            {
                this.name = name;
                this.value = value;
                this.Rep();
            }

            public Element(string name)
            {
                this.name = name;
                value = "";
                this.Rep();
            }

            private void Rep()
            {
                // Example: "<<Armor>>" becomes "<color=cyan><b>Armor</b></color>"; a null name
                // throws here.
                name = name.Replace("<<", "<color=cyan><b>").Replace(">>", "</b></color>");
                value = value.Replace("<<", "<color=cyan><b>").Replace(">>", "</b></color>");
            }
        }
    }
}
