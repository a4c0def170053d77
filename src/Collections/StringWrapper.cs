/*
 * Presents a string as IList<char>. Each edit builds a new string and stores it in the public
 * field s, so edits cost time in line with its length, and holders of the old string do not see
 * them.
 */
using System.Collections;
using System.Collections.Generic;

namespace SeltaVel.Core.Collections
{
    public class StringWrapper : IList<char>
    {
        public string s;

        public StringWrapper(string s)
        {
            this.s = s;
        }

        public IEnumerator<char> GetEnumerator()
        {
            return s.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable) s).GetEnumerator();
        }

        public void Add(char item)
        {
            s += item;
        }

        public void Clear()
        {
            s = "";
        }

        public bool Contains(char item)
        {
            return s.Contains(item.ToString());
        }

        public void CopyTo(char[] array, int arrayIndex)
        {
            s.CopyTo(0, array, arrayIndex, s.Length);
        }

        public bool Remove(char item)
        {
            var index = s.IndexOf(item);
            // IndexOf gives -1 or a valid index, so only the first test decides; only the first
            // occurrence goes.
            if (index >= 0 && index < s.Length)
            {
                s = s.Remove(index, 1);
                return true;
            }
            return false;
        }

        public int Count { get => s.Length; }

        public bool IsReadOnly { get => false; }

        public int IndexOf(char item)
        {
            return s.IndexOf(item);
        }

        public void Insert(int index, char item)
        {
            s = s.Insert(index, item.ToString());
        }

        public void RemoveAt(int index)
        {
            s = s.Remove(index, 1);
        }

        public char this[int index]
        {
            get => s[index];
            // Replaces one character by removing and reinserting, which builds two new strings.
            set => s = s.Remove(index, 1).Insert(index, value.ToString());
        }
    }
}
