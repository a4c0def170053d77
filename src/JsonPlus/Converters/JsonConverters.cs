/*
 * Holds the Json.NET converter registry and the text parsers behind converters that store a
 * multi-component value as one JSON string such as "1.5,-2,3". The vector and quaternion
 * converters write components comma-joined with invariant culture and read them back with
 * ReadSubValues, which fills a fixed-size float array slot by slot. ReadSubValues is a
 * hand-written character state machine: it accepts NaN and signed Infinity, keeps up to seven
 * significant digits, rounds away accumulation error, and clamps magnitudes past 1E+25 with a
 * logged warning. ReadSubValuesDouble repeats it in decimal arithmetic for doubles; the other two
 * float readers use framework parsers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SeltaVel.Core.Logger;
using Newtonsoft.Json;
using UnityEngine;
using Vectrosity;

// ReSharper disable UseStringInterpolation
// ReSharper disable SuggestVarOrType_Elsewhere
// ReSharper disable SuggestVarOrType_SimpleTypes
// ReSharper disable PossibleLossOfFraction
// ReSharper disable MemberCanBePrivate.Global
#pragma warning disable 114

namespace SeltaVel.Core.JsonPlus.Converters
{
    /// <summary>
    /// Convert the complex types to strings and back.
    /// </summary>
    public static class JsonConverters
    {
        /// <summary>
        /// Matched one character at a time: 'N' starts the match, and every following character
        /// must equal this constant at the next index.
        /// </summary>
        private const string NOT_A_NUMBER  = "NaN";
        /// <summary>
        /// Matched the same way after 'I'; the sign comes from strictlyPositive, set by an unsigned
        /// start or by a sign read before the word.
        /// </summary>
        private const string INFINITY = "Infinity";

        /// <summary>
        /// Registered by AddTo. Json.NET uses the first converter in a serializer's list whose
        /// CanConvert accepts a type, so earlier entries here win for overlapping types.
        /// </summary>
        public static readonly JsonConverter[] Converters =
        {
            new Vector2JsonConverter(),
            new Vector3JsonConverter(),
            new Vector4JsonConverter(),
            new ColorJsonConverter(),
            new QuaternionJsonConverter(),
            new Vector3dJsonConverter(),
            new OneDoubleJsonConverter(),
            new VConverter(),
            new VersionConverter(),
            new PrototypeSystemConverter(),
            new LocalStringConverter(),
            new LocalScrapedStringConverter(),
            new DataVectorConverterFloat(),
            new DeadStateArrayConverter(),
            new BoolArrayConverter(),
        };

        /// <summary>
        /// Starts with the debug converter alone; the static constructor appends every regular
        /// converter after it, so the debug one is tried first.
        /// </summary>
        public static readonly List<JsonConverter> DebugConverters = new List<JsonConverter> { new ByteArrayDebugConverter() };

        /// <summary> Shared log options for infinity values. </summary>
        private static LogOptions _infinityValueLogOptions = LogOptions.PopupDev | LogOptions.StackTrace | LogOptions.Hud;

        /// <summary>
        /// Static field initializers run in textual order before this body, so Converters is
        /// already built when it is appended here.
        /// </summary>
        static JsonConverters()
        {
            DebugConverters.AddRange(Converters);
        }

        /// <summary>
        /// Adds only the regular converters, not the debug list; calling it twice on one serializer
        /// adds each converter twice.
        /// </summary>
        public static void AddTo(JsonSerializer serializer)
        {
            foreach (var converter in Converters)
            {
                serializer.Converters.Add(converter);
            }
        }

        /// <summary>
        /// Converts strings to float arrays for use in Converters.
        /// </summary>
        public static void ReadSubValuesOriginal(string RawValue, float[] SubValues)
        {
            // Commas and spaces both split and empty pieces are removed, so "1, 2", "1 2" and
            // "1,,2" all give two tokens; a piece float.Parse rejects throws FormatException.
            var values = RawValue.Split(new[] {',', ' '}, StringSplitOptions.RemoveEmptyEntries)
                .Select(f => float.Parse(f, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
            // Exactly SubValues.Length tokens are used: fewer throws IndexOutOfRangeException, and
            // extra tokens are ignored.
            for (var i = 0; i < SubValues.Length; i++)
            {
                SubValues[i] = values[i];
            }
        }


        /// <summary>
        /// Converts strings to float arrays for use in Converters.
        /// </summary>
        public static void ReadSubValuesCSharpConv(string RawValue, float[] SubValues)
        {
            // Collects the characters of the number being read, which go to the framework parser
            // when the number ends.
            var valueStr = new StringBuilder(50);
            // Index of the slot the next finished number is written to.
            var comCount = 0;

            // True from the first character of a number until the space or comma that ends it.
            bool valueParsing = false;

            // Whether a number may start here; it turns false after a number ended by a space, so
            // a comma must come before the next one.
            bool canNumber = true;

            // Trace of "1, 2": '1' starts a number, ',' writes 1 to slot 0 and allows another
            // number, ' ' is skipped, '2' starts slot 1, and the end of the string writes 2 there.
            for (int i = 0; i < RawValue.Length; i++)
            {
                char c = RawValue[i];
                if (valueParsing)
                {
                    switch (c)
                    {
                        case ' ':
                        case ',':
                            valueParsing = false;
                            // After a comma another number may follow at once; after a space only
                            // a comma may come next, so "1 2" throws at the '2'.
                            canNumber = ',' == c;
                            // On a buffer the parser rejects, TryParse writes 0 into the slot
                            // instead of throwing, so "1.2.3,4" stores 0 and 4. More numbers than
                            // slots throws IndexOutOfRangeException here.
                            float.TryParse(valueStr.ToString(), System.Globalization.NumberStyles.Any,
                                System.Globalization.CultureInfo.InvariantCulture, out SubValues[comCount]);
                           
                            
                            // Empties the buffer for the next number.
                            valueStr.Length = 0;
                            ++comCount;
                            break;

                        // Later characters of a number may be a sign, '.', uppercase 'E' or a
                        // digit; anything else, lowercase 'e' included, throws.
                        case '-':
                        case '+':
                        case '.':
                        case 'E':
                        case '0':
                        case '1':
                        case '2':
                        case '3':
                        case '4':
                        case '5':
                        case '6':
                        case '7':
                        case '8':
                        case '9':
                            if (!canNumber)
                            {
                                throw new FormatException("Wrong format for '" + RawValue + "'");
                            }
                            valueStr.Append(c);
                            break;

                        default:
                            throw new FormatException("Wrong format for '" + RawValue + "'");

                    }
                }
                else
                {
                    switch (c)
                    {
                        // A number must start with a sign or a digit, so ".5" throws.
                        case '-':
                        case '+':
                        case '0':
                        case '1':
                        case '2':
                        case '3':
                        case '4':
                        case '5':
                        case '6':
                        case '7':
                        case '8':
                        case '9':
                            if (!canNumber)
                            {
                                throw new FormatException("Wrong format for '" + RawValue + "'");
                            }
                            valueParsing = true;
                            valueStr.Append(c);
                            break;

                        case ' ':                                                                        // continue
                            break;

                        // A comma between numbers is legal only right after a number ended by a
                        // space; a leading comma or "1,,2" throws here.
                        case ',':
                            if (canNumber)
                            {
                                throw new FormatException("Wrong format for '" + RawValue + "'");
                            }
                            canNumber = true;
                            break;

                        default:
                            throw new FormatException("Wrong format for '" + RawValue + "'");
                    }
                }
            }

            // The last number has no terminator, so it is converted here; unlike TryParse above,
            // Convert.ToSingle throws FormatException on a bad buffer. Empty input writes nothing.
            if (valueParsing)
            {
                SubValues[comCount] = Convert.ToSingle(valueStr.ToString(), System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Converts strings to float arrays for use in Converters.
        /// </summary>
        public static void ReadSubValues(string RawValue, float[] SubValues)
        {
            // Set by 'E'; while it is set, digits build the exponent instead of the mantissa.
            bool eParsing = false;
            // Exponent sign: 'E' sets it true, and a later '+' or '-' inside the number overwrites
            // it.
            bool positiveExp = false;
            // Exponent digits accumulated in base ten.
            int expValue = 0;

            // Index of the slot the next finished value goes to; more values than slots throws
            // IndexOutOfRangeException.
            int comCount = 0;
            bool valueParsing = false;
            // Rounding scale: -1 until a '.' is read, then 1 multiplied by 10 per kept fractional
            // digit, so it equals 10^afterComma; a negative value turns rounding off.
            double value = -1;
            // Number of fractional digits kept so far.
            int afterComma = 0;
            // Sign of the current value: true for a digit or '+' start, false for '-'; the
            // magnitude is negated at the end when false.
            bool strictlyPositive = false;
            // Unsigned magnitude, accumulated digit by digit.
            double valSum = 0;
            // Significant digits read so far; past seven, fractional digits are dropped.
            int consecutive = 0;
            // Set when the integer part passes 1E+25. The value is then stored as ±1E+25.
            bool valueTooLong = false;
            // Whether a value may start; false after a value ended by a space, until a comma
            // arrives.
            bool canNumber = true;
            // Characters of "NaN" matched so far; nonzero means the parser is inside that word.
            int nanCharsMatched = 0;
            // Characters of "Infinity" matched so far; nonzero means the parser is inside that
            // word.
            int infinityCharsMatched = 0;

            // Branches are tried in order: NaN word, Infinity word, number, between values. The
            // word branches come first, so "-Infinity", which starts as a number, is handled as a
            // word even though valueParsing stays set.
            for (int i = 0; i < RawValue.Length; i++)
            {
                char c = RawValue[i];
                if (nanCharsMatched > 0)
                {
                    // It is a string
                    if (nanCharsMatched < NOT_A_NUMBER.Length)
                    {
                        // just check the next characters
                        if (c != NOT_A_NUMBER[nanCharsMatched])
                        {
                            throw new FormatException("Wrong format for '" + RawValue + "'");
                        }
                        ++nanCharsMatched;
                    }
                    else
                    {
                        // We already checked 2nd to last characters, so now we check last character
                        switch (c)
                        {
                            // After the full word only spaces may come before the comma, so "NaN
                            // ,1" works but "NaN 1" throws at the '1'.
                            case ' ': // continue
                                break;

                            case ',':
                                // Writes NaN and resets the per-value state, leaving canNumber
                                // true so the next value can start at once.
                                SubValues[comCount] = float.NaN;

                                nanCharsMatched = 0;
                                ++comCount;
                                valueParsing = false;
                                value = -1;
                                afterComma = 0;
                                canNumber = true;
                                strictlyPositive = false;
                                consecutive = 0;
                                valueTooLong = false;
                                break;


                            default:
                                throw new FormatException("Wrong format for '" + RawValue + "'");

                        }
                    }
                }
                else if (infinityCharsMatched > 0)
                {
                    if (infinityCharsMatched < INFINITY.Length)
                    {
                        // just check the next characters
                        if (c != INFINITY[infinityCharsMatched])
                        {
                            throw new FormatException("Wrong format for '" + RawValue + "'");
                        }
                        ++infinityCharsMatched;
                    }
                    else
                    {
                        // We already checked 2nd to last characters, so now we check last character
                        switch (c)
                        {
                            case ' ': // continue
                                break;

                            case ',':
                                // The sign comes from a '+' or '-' read before the word. With no
                                // sign, strictlyPositive is true here.
                                SubValues[comCount] = strictlyPositive ? float.PositiveInfinity : float.NegativeInfinity;

                                // Resets the per-value state as the NaN case does.
                                infinityCharsMatched = 0;
                                ++comCount;
                                valueParsing = false;
                                value = -1;
                                afterComma = 0;
                                canNumber = true;
                                strictlyPositive = false;
                                consecutive = 0;
                                valueTooLong = false;
                                break;


                            default:
                                throw new FormatException("Wrong format for '" + RawValue + "'");

                        }
                    }
                }
                else if (valueParsing)
                {
                    switch (c)
                    {
                        // A space or comma ends the number, and its slot is written here.
                        case ' ':
                        case ',':
                            // Set when a clamp has already written the slot, so the normal
                            // conversion below is skipped.
                            var slotFilled = false;
                            if (valueTooLong)
                            {
                                // An integer part past 1E+25 is stored as ±1E+25, and a warning is
                                // logged with the shared options.
                                SubValues[comCount] = strictlyPositive ? 1E+25f : -1E+25f;
                                AdvLogger.LogWarning("An infinity value have been found in '" + RawValue + "'", _infinityValueLogOptions);
                                slotFilled = true;
                            }
                            if (eParsing)
                            {
                                // Estimates the decimal exponent of the result. With a positive
                                // exponent, consecutive - afterComma - 1 is the count of integer
                                // digits minus one: "123.4E24" gives 24 + 4 - 1 - 1 = 26, which is
                                // over 25, so it is clamped, while "1E25" gives 25 and is
                                // computed. A negative exponent counts only expValue, so "5E-26"
                                // becomes 0.
                                if (expValue + (positiveExp ? (consecutive - afterComma - 1) : 0) > 25)
                                {
                                    // Overflow clamps to ±1E+25 with a warning; underflow becomes
                                    // 0 with no warning.
                                    SubValues[comCount] = positiveExp ? strictlyPositive ? 1E+25f : -1E+25f : 0;
                                    if (positiveExp)
                                    {
                                        AdvLogger.LogWarning("An infinity value have been found in '" + RawValue + "'", _infinityValueLogOptions);
                                    }
                                    slotFilled = true;
                                }
                                else
                                {
                                    // Gives 10^expValue for a positive exponent and 0.1^expValue
                                    // for a negative one.
                                    double pot = Math.Pow(positiveExp ? 10 : 0.1, expValue);
                                    valSum *= pot;
                                    if (!positiveExp)
                                    {
                                        // Keeps the rounding scale computed below at no more than
                                        // 10^25 by dropping fractional digits from it.
                                        while (expValue + afterComma > 25)
                                        {
                                            --afterComma;
                                            value /= 10;
                                        }
                                    }
                                    // Moves the rounding scale with the exponent: "2.5E3" turns 10
                                    // into 0.01, so no rounding happens and 2500 is stored;
                                    // "1.5E-2" turns 10 into 1000, so 0.015 is rounded to three
                                    // decimals.
                                    value /= pot;
                                }
                            }
                            if (!slotFilled)
                            {
                                if (value > 1)
                                {
                                    // Rounds to the kept decimals to remove the error from adding
                                    // digit/value fractions; "1.25" gives round(1.25 * 100) / 100.
                                    double marg = Math.Round(valSum * value);
                                    valSum = marg / value;
                                }
                                // The magnitude is converted to float first and then negated for a
                                // negative value.
                                SubValues[comCount] = (float)valSum;
                                if (!strictlyPositive)
                                    SubValues[comCount] = -SubValues[comCount];
                            }

                            // Resets the per-value state; eParsing is cleared here, and the next
                            // 'E' clears expValue.
                            ++comCount;
                            eParsing = false;
                            valueParsing = false;
                            value = -1;
                            afterComma = 0;
                            // After a comma the next value may follow at once; after a space a
                            // comma must come first.
                            canNumber = ',' == c;
                            strictlyPositive = false;
                            consecutive = 0;
                            valueTooLong = false;
                            break;

                        case '.':
                            if (eParsing)
                            {
                                throw new FormatException("Wrong format for '" + RawValue + "'");
                            }
                            // Enters the fraction with a scale of 1; a '.' after 'E' throws.
                            value = 1;
                            afterComma = 0;
                            break;

                        case '0':
                        case '1':
                        case '2':
                        case '3':
                        case '4':
                        case '5':
                        case '6':
                        case '7':
                        case '8':
                        case '9':
                            if (eParsing)
                            {
                                // Exponent digits are not capped; a large exponent is handled by
                                // the clamp at the terminator.
                                expValue = expValue * 10 + (c - '0');
                            }
                            else if (consecutive >= 7)
                            {
                                // Past seven significant digits, fractional digits are skipped, so
                                // "1.23456789" keeps 1.234567.
                                if (value > 0)
                                {
                                    break;
                                }
                                // Integer digits past the cap still shift the value; only a
                                // magnitude past 1E+25 is clamped.
                                valSum = 10 * valSum + (c - '0');
                                // valSum only grows, so once it passes 1E+25 (for example 2
                                // followed by 25 zeros) the flag stays set until the value ends.
                                valueTooLong = valSum > 1E+25;
                            }
                            else
                            {
                                // Leading zeros are not significant, so they do not count toward
                                // the cap.
                                if (valSum != 0 || c != '0')
                                    consecutive++;
                                // Fractional digit: the scale grows tenfold and the digit is added
                                // at that place, so "0.25" reaches 0.2 and then 0.25 with scale
                                // 100.
                                if (value > 0)
                                {
                                    ++afterComma;
                                    value *= 10;
                                    valSum += (c - '0') / value;
                                }
                                else
                                {
                                    // Integer digit: shifts the magnitude left by one decimal
                                    // place.
                                    valSum = 10 * valSum + (c - '0');
                                }
                            }
                            break;

                        case 'E':
                            if (eParsing)
                            {
                                throw new FormatException("Wrong format for '" + RawValue + "'");
                            }
                            // Only uppercase 'E' is accepted, and only once; the exponent is
                            // positive unless a sign follows.
                            eParsing = true;
                            positiveExp = true;
                            expValue = 0;
                            break;

                        case '+':
                            // A sign inside a number sets the exponent sign, as in "1E-05"; the
                            // mantissa sign was fixed when the number started.
                            positiveExp = true;
                            break;

                        case '-':
                            positiveExp = false;
                            break;

                        case 'I':
                            // A sign followed by 'I' becomes a signed Infinity, and
                            // strictlyPositive keeps the sign already read.
                            infinityCharsMatched = 1;
                            break;

                        default:
                            // Any other character, lowercase 'e' and 'N' included, throws, so
                            // "-NaN" is rejected.
                            throw new FormatException("Wrong format for '" + RawValue + "'");

                    }
                }
                else
                {
                    switch (c)
                    {
                        case '0':
                        case '1':
                        case '2':
                        case '3':
                        case '4':
                        case '5':
                        case '6':
                        case '7':
                        case '8':
                        case '9':
                            // The first digit counts toward the 7-digit cap, unless it is a
                            // leading zero. A sign alone does not.
                            consecutive = c == '0' ? 0 : 1;
                            valueTooLong = false;
                            strictlyPositive = true;
                            // Throws for a value that follows a space-ended value with no comma
                            // between them, as in "1 2".
                            if (!canNumber)
                            {
                                throw new FormatException("Wrong format for '" + RawValue + "'");
                            }
                            valueParsing = true;
                            // The first digit seeds the magnitude, and a positive sign is implied.
                            valSum = (c - '0');
                            break;

                        case '-':
                            if (!canNumber)
                            {
                                throw new FormatException("Wrong format for '" + RawValue + "'");
                            }
                            consecutive = 0;
                            valueTooLong = false;
                            valueParsing = true;
                            strictlyPositive = false;
                            // A '-' opens a negative value with an empty magnitude, which the
                            // following digits fill.
                            valSum = 0;
                            break;

                        case '+':
                            if (!canNumber)
                            {
                                throw new FormatException("Wrong format for '" + RawValue + "'");
                            }
                            consecutive = 0;
                            valueTooLong = false;
                            valueParsing = true;
                            strictlyPositive = true;
                            valSum = 0;
                            break;

                        case ' ': // continue
                            break;

                        // Legal only right after a space-ended value; a leading comma or "1,,2"
                        // throws.
                        case ',':
                            if (canNumber)
                            {
                                throw new FormatException("Wrong format for '" + RawValue + "'");
                            }
                            canNumber = true;
                            break;

                        case 'N':
                            // Only an unsigned NaN is accepted, since 'N' inside a number throws.
                            nanCharsMatched = 1;
                            break;

                        // An unsigned "Infinity", as float.PositiveInfinity is written, is positive.
                        case 'I':
                            infinityCharsMatched = 1;
                            strictlyPositive = true;
                            break;

                        default:
                            throw new FormatException("Wrong format for '" + RawValue + "'");
                    }
                }
            }

            // The last value has no terminator, so it is finished here under the same rules, and a
            // truncated word such as "Inf" throws. Empty input writes nothing, so the slots keep
            // their contents.
            if (valueParsing || nanCharsMatched > 0 || infinityCharsMatched > 0)
            {

                if (nanCharsMatched > 0)
                {
                    if (nanCharsMatched < NOT_A_NUMBER.Length)
                    {
                        throw new FormatException("Wrong format for '" + RawValue + "'");
                    }
                    SubValues[comCount] = float.NaN;
                }
                else if (infinityCharsMatched > 0)
                {
                    if (infinityCharsMatched < INFINITY.Length)
                    {
                        throw new FormatException("Wrong format for '" + RawValue + "'");
                    }
                    SubValues[comCount] = strictlyPositive ? float.PositiveInfinity : float.NegativeInfinity;
                }
                else if (valueTooLong)
                {
                    SubValues[comCount] = strictlyPositive ? 1E+25f : -1E+25f;
                    AdvLogger.LogWarning("An infinity value have been found in '" + RawValue + "'", _infinityValueLogOptions);
                }
                else
                {
                    if (eParsing)
                    {
                        if (expValue + (positiveExp ? (consecutive - afterComma - 1) : 0) > 25)
                        {
                            SubValues[comCount] = positiveExp ? strictlyPositive ? 1E+25f : -1E+25f : 0;
                            if(positiveExp)
                            {
                                AdvLogger.LogWarning("An infinity value have been found in '" + RawValue + "'", _infinityValueLogOptions);
                            }
                            // The clamp already wrote the final slot, so nothing remains to do.
                            return;
                        }
                        double pot = Math.Pow(positiveExp ? 10 : 0.1, expValue);
                        valSum *= pot;
                        if (!positiveExp)
                        {
                            while (expValue + afterComma > 25)
                            {
                                --afterComma;
                                value /= 10;
                            }
                        }
                        value /= pot;
                    }
                    // Same rounding as at the terminator.
                    if (value > 1)
                    {
                        double marg = Math.Round(valSum * value);
                        valSum = marg / value;
                    }
                    SubValues[comCount] = (float)valSum;
                    if (!strictlyPositive)
                        SubValues[comCount] = -SubValues[comCount];

                }
            }
        }

        /// <summary>
        /// Decimal-based counterpart of ReadSubValues for double arrays. The state machine, the
        /// separators and the 1E+25 clamps are the same, but up to 15 significant digits are kept,
        /// and the digit and exponent arithmetic runs in decimal, so fractional digits are added
        /// exactly.
        /// </summary>
        public static void ReadSubValuesDouble(string RawValue, double[] SubValues)
        {
            bool eParsing = false;
            bool positiveExp = false;
            int expValue = 0;

            int comCount = 0;
            bool valueParsing = false;
            // The decimal constructor takes low, middle and high words, a sign and a scale, so
            // this is -1.0, meaning no '.' has been read yet.
            decimal value = new decimal(10, 0, 0, true, 1);
            int afterComma = 0;
            bool strictlyPositive = false;
            // 0.0, the empty magnitude.
            decimal valSum = new decimal(0, 0, 0, false, 1);
            int consecutive = 0;
            bool valueTooLong = false;
            bool canNumber = true;
            int nanCharsMatched = 0;
            int infinityCharsMatched = 0;

            for (int i = 0; i < RawValue.Length; i++)
            {
                char c = RawValue[i];
                if (nanCharsMatched > 0)
                {
                    // It is a string
                    if (nanCharsMatched < NOT_A_NUMBER.Length)
                    {
                        // just check the next characters
                        if (c != NOT_A_NUMBER[nanCharsMatched])
                        {
                            throw new FormatException("Wrong format for '" + RawValue + "'");
                        }
                        ++nanCharsMatched;
                    }
                    else
                    {
                        // We already checked 2nd to last characters, so now we check last character
                        switch (c)
                        {
                            case ' ': // continue
                                break;

                            case ',':
                                SubValues[comCount] = double.NaN;

                                nanCharsMatched = 0;
                                ++comCount;
                                valueParsing = false;
                                value = new decimal(10, 0, 0, true, 1);
                                afterComma = 0;
                                canNumber = true;
                                strictlyPositive = false;
                                consecutive = 0;
                                valueTooLong = false;
                                break;


                            default:
                                throw new FormatException("Wrong format for '" + RawValue + "'");

                        }
                    }
                }
                else if (infinityCharsMatched > 0)
                {
                    if (infinityCharsMatched < INFINITY.Length)
                    {
                        // just check the next characters
                        if (c != INFINITY[infinityCharsMatched])
                        {
                            throw new FormatException("Wrong format for '" + RawValue + "'");
                        }
                        ++infinityCharsMatched;
                    }
                    else
                    {
                        // We already checked 2nd to last characters, so now we check last character
                        switch (c)
                        {
                            case ' ': // continue
                                break;

                            case ',':
                                SubValues[comCount] = strictlyPositive ? double.PositiveInfinity : double.NegativeInfinity;

                                infinityCharsMatched = 0;
                                ++comCount;
                                valueParsing = false;
                                value = new decimal(10, 0, 0, true, 1);
                                afterComma = 0;
                                canNumber = true;
                                strictlyPositive = false;
                                consecutive = 0;
                                valueTooLong = false;
                                break;


                            default:
                                throw new FormatException("Wrong format for '" + RawValue + "'");

                        }
                    }
                }
                else if (valueParsing)
                {
                    switch (c)
                    {
                        case ' ':
                        case ',':
                            var slotFilled = false;
                            if (valueTooLong)
                            {
                                SubValues[comCount] = strictlyPositive ? 1E+25 : -1E+25;
                                AdvLogger.LogWarning("An infinity value have been found in '" + RawValue + "'", _infinityValueLogOptions);
                                slotFilled = true;
                            }
                            if (eParsing)
                            {
                                // Same clamp test as the float version: "123.4E24" is clamped to
                                // 1E+25 and "5E-26" becomes 0.
                                if (expValue + (positiveExp ? (consecutive - afterComma - 1) : 0) > 25)
                                {
                                    SubValues[comCount] = positiveExp ? strictlyPositive ? 1E+25 : -1E+25 : 0;
                                    if(positiveExp)
                                        AdvLogger.LogWarning("An infinity value have been found in '" + RawValue + "'", _infinityValueLogOptions);
                                    slotFilled = true;
                                }
                                else
                                {
                                    // Builds 10^expValue or 0.1^expValue exactly, starting at 1.0
                                    // and multiplying expValue times by 10.0 or 0.1.
                                    decimal pot = new decimal(10, 0, 0, false, 1);
                                    var potMult = positiveExp ? new decimal(100, 0, 0, false, 1) : new decimal(1, 0, 0, false, 1);
                                    for (int j = 0; j < expValue; j++)
                                    {
                                        pot *= potMult;
                                    }
                                    valSum *= pot;
                                    if (!positiveExp)
                                    {
                                        while (expValue + afterComma > 25)
                                        {
                                            --afterComma;
                                            value /= new decimal(10);
                                        }
                                    }
                                    value /= pot;
                                }
                            }
                            if (!slotFilled)
                            {
                                // Rounds only when the scale exceeds 1.0, as the float version
                                // does.
                                if (value > new decimal(10, 0, 0, false, 1))
                                {
                                    decimal marg = Math.Round(valSum * value);
                                    valSum = marg / value;
                                }
                                SubValues[comCount] = (double)valSum;
                                if (!strictlyPositive)
                                    SubValues[comCount] = -SubValues[comCount];
                            }

                            ++comCount;
                            eParsing = false;
                            valueParsing = false;
                            value = new decimal(10, 0, 0, true, 1);
                            afterComma = 0;
                            canNumber = ',' == c;
                            strictlyPositive = false;
                            consecutive = 0;
                            valueTooLong = false;
                            break;

                        case '.':
                            if (eParsing)
                            {
                                throw new FormatException("Wrong format for '" + RawValue + "'");
                            }
                            // 1.0: the fraction starts with a scale of one.
                            value = new decimal(10, 0, 0, false, 1);
                            afterComma = 0;
                            break;

                        case '0':
                        case '1':
                        case '2':
                        case '3':
                        case '4':
                        case '5':
                        case '6':
                        case '7':
                        case '8':
                        case '9':
                            if (eParsing)
                            {
                                expValue = expValue * 10 + (c - '0');
                            }
                            else if (consecutive >= 15)
                            {
                                // Past 15 significant digits, fractional digits are skipped.
                                if (value > new decimal(0, 0, 0, false, 0))
                                {
                                    break;
                                }
                                // Integer digits past the cap still shift the value; only a
                                // magnitude past 1E+25 is clamped, before decimal could overflow.
                                if (!valueTooLong)
                                    valSum = new decimal(100, 0, 0, false, 1) * valSum + (c - '0');
                                valueTooLong = valSum > 1E+25m;
                            }
                            else
                            {
                                // Leading zeros are not significant, so they do not count toward
                                // the cap.
                                if (valSum != 0 || c != '0')
                                    consecutive++;
                                if (value > new decimal(0, 0, 0, false, 0))
                                {
                                    ++afterComma;
                                    // The scale is multiplied by 10.0 for each fractional digit.
                                    value *= new decimal(100, 0, 0, false, 1);
                                    // Decimal division adds the digit exactly at its place.
                                    valSum += (c - '0') / value;
                                }
                                else
                                {
                                    // Integer digit: the magnitude is multiplied by 10.0 and the
                                    // digit is added.
                                    valSum = new decimal(100, 0, 0, false, 1) * valSum + (c - '0');
                                }
                            }
                            break;

                        case 'E':
                            if (eParsing)
                            {
                                throw new FormatException("Wrong format for '" + RawValue + "'");
                            }
                            eParsing = true;
                            positiveExp = true;
                            expValue = 0;
                            break;

                        case '+':
                            positiveExp = true;
                            break;

                        case '-':
                            positiveExp = false;
                            break;

                        case 'I':
                            infinityCharsMatched = 1;
                            break;

                        default:
                            throw new FormatException("Wrong format for '" + RawValue + "'");
                    }
                }
                else
                {
                    switch (c)
                    {
                        case '0':
                        case '1':
                        case '2':
                        case '3':
                        case '4':
                        case '5':
                        case '6':
                        case '7':
                        case '8':
                        case '9':
                            // A leading zero does not count toward the 15-digit cap.
                            consecutive = c == '0' ? 0 : 1;
                            valueTooLong = false;
                            strictlyPositive = true;
                            if (!canNumber)
                            {
                                throw new FormatException("Wrong format for '" + RawValue + "'");
                            }
                            valueParsing = true;
                            valSum = (c - '0');
                            break;

                        case '-':
                            if (!canNumber)
                            {
                                throw new FormatException("Wrong format for '" + RawValue + "'");
                            }
                            consecutive = 0;
                            valueTooLong = false;
                            valueParsing = true;
                            strictlyPositive = false;
                            valSum = new decimal(0, 0, 0, false, 1);
                            break;

                        case '+':
                            if (!canNumber)
                            {
                                throw new FormatException("Wrong format for '" + RawValue + "'");
                            }
                            consecutive = 0;
                            valueTooLong = false;
                            valueParsing = true;
                            strictlyPositive = true;
                            valSum = new decimal(0, 0, 0, false, 1);
                            break;

                        case ' ': // continue
                            break;

                        case ',':
                            if (canNumber)
                            {
                                throw new FormatException("Wrong format for '" + RawValue + "'");
                            }
                            canNumber = true;
                            break;
                        
                        case 'N':
                            nanCharsMatched = 1;
                            break;

                        // An unsigned "Infinity", as float.PositiveInfinity is written, is positive.
                        case 'I':
                            infinityCharsMatched = 1;
                            strictlyPositive = true;
                            break;

                        default:
                            throw new FormatException("Wrong format for '" + RawValue + "'");
                    }
                }
            }

            // Finishes the last value the same way the float version does, including the errors
            // for a truncated word.
            if (valueParsing || nanCharsMatched > 0 || infinityCharsMatched > 0)
            {

                if (nanCharsMatched > 0)
                {
                    if (nanCharsMatched < NOT_A_NUMBER.Length)
                    {
                        throw new FormatException("Wrong format for '" + RawValue + "'");
                    }
                    SubValues[comCount] = double.NaN;
                }
                else if (infinityCharsMatched > 0)
                {
                    if (infinityCharsMatched < INFINITY.Length)
                    {
                        throw new FormatException("Wrong format for '" + RawValue + "'");
                    }
                    SubValues[comCount] = strictlyPositive ? double.PositiveInfinity : double.NegativeInfinity;
                }
                else if (valueTooLong)
                {
                    SubValues[comCount] = strictlyPositive ? 1E+25 : -1E+25;
                    AdvLogger.LogWarning("An infinity value have been found in '" + RawValue + "'", _infinityValueLogOptions);
                }
                else
                {
                    if (eParsing)
                    {
                        if (expValue + (positiveExp ? (consecutive - afterComma - 1) : 0) > 25)
                        {
                            SubValues[comCount] = positiveExp ? strictlyPositive ? 1E+25 : -1E+25 : 0;
                            if (positiveExp)
                            {
                                AdvLogger.LogWarning("An infinity value have been found in '" + RawValue + "'",
                                    _infinityValueLogOptions);
                            }

                            return;
                        }
                        decimal pot = new decimal(10, 0, 0, false, 1);
                        var potMult = positiveExp ? new decimal(100, 0, 0, false, 1) : new decimal(1, 0, 0, false, 1);
                        for (int j = 0; j < expValue; j++)
                        {
                            pot *= potMult;
                        }
                        valSum *= pot;
                        if (!positiveExp)
                        {
                            while (expValue + afterComma > 25)
                            {
                                --afterComma;
                                value /= new decimal(10);
                            }
                        }
                        value /= pot;
                    }
                    if (value > new decimal(10, 0, 0, false, 1))
                    {
                        decimal marg = Math.Round(valSum * value);
                        valSum = marg / value;
                    }
                    // Converted to double after rounding, then negated for a negative value.
                    SubValues[comCount] = (double) valSum;
                    if (!strictlyPositive)
                        SubValues[comCount] = -SubValues[comCount];

                }
            }
        }
    }
}
