/*
 * Caches composed strings so that repeating a combination returns the string built the first time.
 * StringComposerMultiple caches by template and then by value. StringComposerSingle does the same
 * for one template fixed at construction. StringComposerInfinite builds a fluent chain: the first
 * S sets the current string, each later S or T call combines the current string with a piece, and
 * Done returns the result and resets. The chain state lives in _current and _lastNeedsFormat, so
 * the calls of one chain must not interleave with another chain on the same instance.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace SeltaVel.Core.StringGarbage
{
    public class StringComposerMultiple<T> 
    {
        private readonly Dictionary<string, Dictionary<T, string>> _composer = new Dictionary<string, Dictionary<T, string>>();
        private readonly StringBuilder _sb = new StringBuilder();

        /// <summary>
        /// Looks up the template first and then the value, creating the inner dictionary on the
        /// first use of a template.
        /// </summary>
        public string Make(string str, T toCombine)
        {
            if (!_composer.TryGetValue(str, out var dict))
            {
                dict = new Dictionary<T, string>();
                _composer[str] = dict;
            }

            if (!dict.TryGetValue(toCombine,out var actual))
            {
                // If the template contains "{0}", the value is substituted into it, so "Hp {0}"
                // with 5 gives "Hp 5". Otherwise the value is appended, so "Hp " with 5 gives "Hp
                // 5".
                if (str.Contains("{0}"))
                {
                    _sb.Clear();
                    actual = _sb.AppendFormat(str, toCombine).ToString();
                }
                else
                {
                    actual = str + toCombine;
                }

                dict[toCombine] = actual;
            }

            return actual;
        }
    }

    public class StringComposerSingle<T>
    {
        private Dictionary<T, string> _composer = new Dictionary<T, string>();
        private StringBuilder _sb;
        private readonly string _ourString;
        private readonly bool _useFormat;

        /// <summary>
        /// Decides once whether to format or concatenate. The StringBuilder is only created when
        /// formatting will be used.
        /// </summary>
        public StringComposerSingle(string ourString)
        {
            _ourString = ourString;
            _useFormat = ourString.Contains("{0}");

            if (_useFormat)
                _sb = new StringBuilder();
        }

        public string Make(T toCombine)
        {
            if (!_composer.TryGetValue((T) toCombine, out var actual))
            {
                if (_useFormat)
                {
                    _sb.Clear();
                    actual = _sb.AppendFormat(_ourString, toCombine).ToString();
                }
                else
                {
                    actual = (_ourString + toCombine);
                }

                _composer[toCombine] = actual;
            }

            return actual;
        }

    }

    public class StringComposerInfinite<TType>
    {
        /// <summary>
        /// Two-level caches keyed first by the current chain string and then by the piece. Pieces
        /// of type TType and string pieces are kept apart, and entries are only ever added.
        /// </summary>
        private readonly Dictionary<string, Dictionary<TType, string>>
            _genericDict;

        private readonly Dictionary<string, Dictionary<string, string>>
            _stringDict;

        /// <summary>
        /// Used as the starting capacity both for the outer dictionaries and for every inner
        /// dictionary created later.
        /// </summary>
        private readonly int _initialSizing;
        private string _current = null;
        private bool _lastNeedsFormat = false;
        private StringBuilder _builder = new StringBuilder();

        public StringComposerInfinite(int initialSizing = 100)
        {
            _initialSizing = initialSizing;
            _stringDict =
                new Dictionary<string, Dictionary<string, string>>(_initialSizing);
            _genericDict =
                new Dictionary<string, Dictionary<TType, string>>(
                    _initialSizing);
        }

        /// <summary>
        /// Blah Blah {0} Blah Blah {1}
        /// </summary>
        public StringComposerInfinite<TType> s(string s)
        {
            return S(s, false);
        }

        /// <summary>
        /// The first call only stores s. Later calls combine s with the current string, either by
        /// formatting or by concatenation, and cache the result. For example, S("a {0}").S("b")
        /// gives "a b", while s("a").s("b") gives "ab".
        /// </summary>
        public StringComposerInfinite<TType> S(string s, bool needsFormat = true)
        {
            if (_current == null)
            {
                _current = s;
            }
            else
            {
                if (!_stringDict.TryGetValue(_current, out var dict))
                {
                    dict = new Dictionary<string, string>(_initialSizing);
                    _stringDict.Add(_current, dict);
                }

                if (!dict.TryGetValue(s, out var newString))
                {
                    if (_lastNeedsFormat)
                    {
                        _builder.Clear();
                        newString = _builder.AppendFormat(_current, s).ToString();
                    }
                    else
                    {
                        newString = _current + s;
                    }


                    dict.Add(s, newString);
                }


                // The combined string becomes the next cache key, so a chain of three pieces does
                // three cached lookups.
                _current = newString;
            }

            // The flag describes the string now held in _current, and it decides how that string
            // is combined with the next piece.
            _lastNeedsFormat = needsFormat;
            
            return this;

        }

        /// <summary>
        /// Throws if no S call has started a chain. Afterwards it clears the format flag, so a
        /// following piece is concatenated.
        /// </summary>
        public StringComposerInfinite<TType> T(TType s)
        {
            if (_current == null)
            {
                throw new Exception("Not supported");
            }

            Dictionary<TType, string> dict;
            if (!_genericDict.TryGetValue(_current, out dict))
            {
                dict = new Dictionary<TType, string>(_initialSizing);
                _genericDict.Add(_current, dict);
            }

            string newString;
            if (!dict.TryGetValue(s, out newString))
            {

                if (_lastNeedsFormat)
                {
                    _builder.Clear();
                    newString = _builder.AppendFormat(_current, s).ToString();
                }
                else
                {
                    newString = _current + s;
                }

                dict.Add(s, newString);
            }

            _current = newString;

            _lastNeedsFormat = false;
            return this;
        }

        /// <summary>
        /// Clears the chain so that the next S starts fresh. Calling it with no chain started
        /// returns null.
        /// </summary>
        public string Done()
        {
            var returnMe = _current;
            _current = null;

            return returnMe;
        }
    }
}
