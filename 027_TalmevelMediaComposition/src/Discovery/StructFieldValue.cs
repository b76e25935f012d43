/*
 * Holds one typed field value of a parsed structure and turns its text form into that value. The
 * text form is a parenthesised type tag followed by the value. FromGstreamerString looks the tag
 * up in StructFieldType.MapStringToType and hands the rest to ParseValue. ParseValue picks a
 * single, range or list form from the first value character and builds the result through the
 * matching typed property setter. Each setter records the StructFieldType and the object together,
 * and each getter checks that pair before casting. An unrecognised tag, or a parse failure inside
 * ParseValue's try block, keeps the whole text as an Unknown value and logs it.
 */
using Talmevel.Common;
using Talmevel.Common.Numerics.Ulong1;
using Fraction = Talmevel.Common.Numerics.Ulong1.Fraction;
using Talmevel.Common.Utilities;
using Talmevel.Log.Application;
using Talmevel.Numerics.Double1;
using Talmevel.Numerics.Long1;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace Talmevel.Media.Composition.Discovery
{
    /// <summary>
    /// Within this class, Value and Type are changed together, through the typed setters or Unset,
    /// so the recorded type describes the stored object.
    /// </summary>
    public class StructFieldValue
    {
        /// <summary>
        /// Starts null, with Type set to StructFieldType.Null, until a typed setter runs. The
        /// protected setters leave changes to the typed properties, Unset and subclasses.
        /// </summary>
        public Object Value { get; protected set; } = null;
        public StructFieldType Type { get; protected set; } = StructFieldType.Null;

        /// <summary>
        /// Returns Value cast to T only when both the simple type and the enrichment match the
        /// stored Type. For example, reading IntRange from a value stored through Int throws even
        /// though both are Int. The cast goes through dynamic, so the boxed object is converted to
        /// T at runtime.
        /// </summary>
        private T PerformGet<T>(StructFieldType.SimpleType simple, StructFieldType.EnrichmentType enrichment)
        {
            if (simple == Type.Simple && enrichment == Type.Enrichment)
            {
                return (T)(dynamic)Value;
            }
            else
            {
                throw new InvalidOperationException(string.Format("Type is {0}.", Type));
            }
        }


        public string Unknown
        {
            get
            {
                // Unlike PerformGet, this checks only the simple type; the setter always records
                // Single enrichment. As set by the parsers here, the string is the whole token,
                // type tag included.
                if (Type.Simple == StructFieldType.SimpleType.Unknown)
                {
                    return (string)(dynamic)Value;
                }
                throw new InvalidOperationException(string.Format("Type is {0}.", Type));
            }
            set { Type = new StructFieldType(StructFieldType.SimpleType.Unknown, StructFieldType.EnrichmentType.Single); Value = value; }
        }

        /// <summary>
        /// Stored as long so that 64-bit integers fit. Like every setter here, it replaces both
        /// Type and Value and discards whatever kind of value was held before.
        /// </summary>
        public long Int
        {
            get { return PerformGet<long>(StructFieldType.SimpleType.Int, StructFieldType.EnrichmentType.Single); }
            set { Type = new StructFieldType(StructFieldType.SimpleType.Int, StructFieldType.EnrichmentType.Single); Value = value; }
        }

        /// <summary>
        /// Has the same simple type as Int but Range enrichment, so this getter rejects values set
        /// through Int, and the reverse.
        /// </summary>
        public Talmevel.Numerics.Long1.Range IntRange
        {
            get { return PerformGet<Talmevel.Numerics.Long1.Range>(StructFieldType.SimpleType.Int, StructFieldType.EnrichmentType.Range); }
            set { Type = new StructFieldType(StructFieldType.SimpleType.Int, StructFieldType.EnrichmentType.Range); Value = value; }
        }
        public List<long> IntList
        {
            get { return PerformGet<List<long>>(StructFieldType.SimpleType.Int, StructFieldType.EnrichmentType.List); }
            set { Type = new StructFieldType(StructFieldType.SimpleType.Int, StructFieldType.EnrichmentType.List); Value = value; }
        }

        /// <summary>
        /// Shares ulong storage with Bitmask, but the two are told apart by their simple type, so a
        /// value set through Bitmask cannot be read through Uint.
        /// </summary>
        public ulong Uint
        {
            get { return PerformGet<ulong>(StructFieldType.SimpleType.Uint, StructFieldType.EnrichmentType.Single); }
            set { Type = new StructFieldType(StructFieldType.SimpleType.Uint, StructFieldType.EnrichmentType.Single); Value = value; }
        }

        public Talmevel.Common.Numerics.Ulong1.Range UintRange
        {
            get { return PerformGet<Talmevel.Common.Numerics.Ulong1.Range>(StructFieldType.SimpleType.Uint, StructFieldType.EnrichmentType.Range); }
            set { Type = new StructFieldType(StructFieldType.SimpleType.Uint, StructFieldType.EnrichmentType.Range); Value = value; }
        }


        public List<ulong> UintList
        {
            get { return PerformGet<List<ulong>>(StructFieldType.SimpleType.Uint, StructFieldType.EnrichmentType.List); }
            set { Type = new StructFieldType(StructFieldType.SimpleType.Uint, StructFieldType.EnrichmentType.List); Value = value; }
        }

        public double Float
        {
            get { return PerformGet<double>(StructFieldType.SimpleType.Float, StructFieldType.EnrichmentType.Single); }
            set { Type = new StructFieldType(StructFieldType.SimpleType.Float, StructFieldType.EnrichmentType.Single); Value = value; }
        }

        /// <summary>
        /// CheckEqualDynamic compares values of this type through Double1.Range.CheckEqual, not
        /// through ==.
        /// </summary>
        public Talmevel.Numerics.Double1.Range FloatRange
        {
            get { return PerformGet<Talmevel.Numerics.Double1.Range>(StructFieldType.SimpleType.Float, StructFieldType.EnrichmentType.Range); }
            set { Type = new StructFieldType(StructFieldType.SimpleType.Float, StructFieldType.EnrichmentType.Range); Value = value; }
        }
        public List<double> FloatList
        {
            get { return PerformGet<List<double>>(StructFieldType.SimpleType.Float, StructFieldType.EnrichmentType.List); }
            set { Type = new StructFieldType(StructFieldType.SimpleType.Float, StructFieldType.EnrichmentType.List); Value = value; }
        }

        /// <summary>
        /// Holds the bytes that ParseBuffer decodes from the hex text of a buffer field.
        /// </summary>
        public byte[] Buffer
        {
            get { return PerformGet<byte[]>(StructFieldType.SimpleType.Buffer, StructFieldType.EnrichmentType.Single); }
            set { Type = new StructFieldType(StructFieldType.SimpleType.Buffer, StructFieldType.EnrichmentType.Single); Value = value; }
        }

        public Fraction Fraction
        {
            get { return PerformGet<Fraction>(StructFieldType.SimpleType.Fraction, StructFieldType.EnrichmentType.Single); }
            set { Type = new StructFieldType(StructFieldType.SimpleType.Fraction, StructFieldType.EnrichmentType.Single); Value = value; }
        }
        public List<Fraction> FractionList
        {
            get { return PerformGet<List<Fraction>>(StructFieldType.SimpleType.Fraction, StructFieldType.EnrichmentType.List); }
            set { Type = new StructFieldType(StructFieldType.SimpleType.Fraction, StructFieldType.EnrichmentType.List); Value = value; }
        }

        public bool Boolean
        {
            get { return PerformGet<bool>(StructFieldType.SimpleType.Boolean, StructFieldType.EnrichmentType.Single); }
            set { Type = new StructFieldType(StructFieldType.SimpleType.Boolean, StructFieldType.EnrichmentType.Single); Value = value; }
        }

        /// <summary>
        /// String, FlagSet and GType all store a plain string. Only the recorded simple type tells
        /// them apart for the getters and for CheckEqual.
        /// </summary>
        public string String
        {
            get { return PerformGet<string>(StructFieldType.SimpleType.String, StructFieldType.EnrichmentType.Single); }
            set { Type = new StructFieldType(StructFieldType.SimpleType.String, StructFieldType.EnrichmentType.Single); Value = value; }
        }
        public List<string> StringList
        {
            get { return PerformGet<List<string>>(StructFieldType.SimpleType.String, StructFieldType.EnrichmentType.List); }
            set { Type = new StructFieldType(StructFieldType.SimpleType.String, StructFieldType.EnrichmentType.List); Value = value; }
        }


        /// <summary>
        /// Holds the UTC result produced by ParseDateTime.
        /// </summary>
        public DateTime DateTime
        {
            get { return PerformGet<DateTime>(StructFieldType.SimpleType.DateTime, StructFieldType.EnrichmentType.Single); }
            set { Type = new StructFieldType(StructFieldType.SimpleType.DateTime, StructFieldType.EnrichmentType.Single); Value = value; }
        }

        public ulong Bitmask
        {
            get { return PerformGet<ulong>(StructFieldType.SimpleType.Bitmask, StructFieldType.EnrichmentType.Single); }
            set { Type = new StructFieldType(StructFieldType.SimpleType.Bitmask, StructFieldType.EnrichmentType.Single); Value = value; }
        }

        public string FlagSet
        {
            get { return PerformGet<string>(StructFieldType.SimpleType.FlagSet, StructFieldType.EnrichmentType.Single); }
            set { Type = new StructFieldType(StructFieldType.SimpleType.FlagSet, StructFieldType.EnrichmentType.Single); Value = value; }
        }

        public TagList TagList
        {
            get { return PerformGet<TagList>(StructFieldType.SimpleType.TagList, StructFieldType.EnrichmentType.Single); }
            set { Type = new StructFieldType(StructFieldType.SimpleType.TagList, StructFieldType.EnrichmentType.Single); Value = value; }
        }

        /// <summary>
        /// CheckEqualDynamic compares the stored object through Struct.CheckEqual, or through
        /// Caps.CheckEqual when its runtime type is Caps.
        /// </summary>
        public Struct Struct
        {
            get { return PerformGet<Struct>(StructFieldType.SimpleType.Struct, StructFieldType.EnrichmentType.Single); }
            set { Type = new StructFieldType(StructFieldType.SimpleType.Struct, StructFieldType.EnrichmentType.Single); Value = value; }
        }

        public string GType
        {
            get { return PerformGet<string>(StructFieldType.SimpleType.GType, StructFieldType.EnrichmentType.Single); }
            set { Type = new StructFieldType(StructFieldType.SimpleType.GType, StructFieldType.EnrichmentType.Single); Value = value; }
        }

        /// <summary>
        /// Two nulls are equal and a single null is not. Otherwise the recorded types must match
        /// before the stored objects are compared by CheckEqualDynamic.
        /// </summary>
        public static bool CheckEqual(StructFieldValue a, StructFieldValue b)
        {
            if (null == a && null == b)
            {
                return true;
            }
            else if (null == a || null == b)
            {
                return false;
            }

            // They should at least have the same type.
            if (a.Type != b.Type)
            {
                return false;
            }

            // Perform the appropriate type-specific comparison.
            return CheckEqualDynamic(a.Value, b.Value);
        }

        /// <summary>
        /// Null handling mirrors the public CheckEqual. The length test is a quick exit before
        /// SequenceEqual, so two arrays are equal only when every byte matches in order.
        /// </summary>
        private static bool CheckEqual(byte[] a, byte[] b)
        {
            if (null == a && null == b)
            {
                return true;
            }
            else if (null == a || null == b)
            {
                return false;
            }

            if (a.Length != b.Length)
            {
                return false;
            }
            else
            {
                return a.SequenceEqual(b);
            }
        }

        /// <summary>
        /// Compares the elements in order with the default double comparer. A lone double is
        /// instead sent by CheckEqualDynamic to Util.CheckEqual.
        /// </summary>
        private static bool CheckEqual(List<double> a, List<double> b)
        {
            if (null == a && null == b)
            {
                return true;
            }
            else if (null == a || null == b)
            {
                return false;
            }

            if (a.Count != b.Count)
            {
                return false;
            }
            else
            {
                return a.SequenceEqual(b);
            }
        }

        private static bool CheckEqual(List<long> a, List<long> b)
        {
            if (null == a && null == b)
            {
                return true;
            }
            else if (null == a || null == b)
            {
                return false;
            }

            if (a.Count != b.Count)
            {
                return false;
            }
            else
            {
                return a.SequenceEqual(b);
            }
        }

        /// <summary>
        /// Internal rather than private, so other classes in the assembly can call it. Strings are
        /// compared in order through the default string comparer, which is ordinal.
        /// </summary>
        internal static bool CheckEqual(List<string> a, List<string> b)
        {
            if (null == a && null == b)
            {
                return true;
            }
            else if (null == a || null == b)
            {
                return false;
            }

            if (a.Count != b.Count)
            {
                return false;
            }
            else
            {
                return a.SequenceEqual(b);
            }
        }

        private static bool CheckEqual(List<ulong> a, List<ulong> b)
        {
            if (null == a && null == b)
            {
                return true;
            }
            else if (null == a || null == b)
            {
                return false;
            }

            if (a.Count != b.Count)
            {
                return false;
            }
            else
            {
                return a.SequenceEqual(b);
            }
        }

        /// <summary>
        /// Element equality comes from Fraction's own equality through the default comparer.
        /// </summary>
        private static bool CheckEqual(List<Fraction> a, List<Fraction> b)
        {
            if (null == a && null == b)
            {
                return true;
            }
            else if (null == a || null == b)
            {
                return false;
            }

            if (a.Count != b.Count)
            {
                return false;
            }
            else
            {
                return a.SequenceEqual(b);
            }
        }

        /// <summary>
        /// The parameters are dynamic, so the CheckEqual calls below bind at runtime to the
        /// overload for the actual type, such as the byte[] or List&lt;long&gt; version.
        /// </summary>
        private static bool CheckEqualDynamic(dynamic a, dynamic b)
        {
            // If they are both null, return true.
            if (a == null && b == null)
            {
                return true;
            }
            else if (a == null || b == null)
            {
                return false;
            }

            // Check their type.
            Type aType = a.GetType();
            // Values of different runtime types are unequal, so no branch below handles mixed
            // pairs. For example, a boxed long 5 and a boxed ulong 5 compare false.
            if (aType != b.GetType())
            {
                return false;
            }

            // Check for type-specific handling:        
            if (typeof(double) == aType)
            {
                // Since this is a double, floating-point rounding error may falsely say they are unequal.
                return Talmevel.Numerics.Double1.Util.CheckEqual(a, b);
            }
            else if (typeof(Talmevel.Numerics.Double1.Range) == aType)
            {
                // Double ranges are matched before the general value-type branch, so their
                // endpoints go through Range.CheckEqual and not through ==.
                return Talmevel.Numerics.Double1.Range.CheckEqual(a, b);
            }
            else if (aType.IsValueType || typeof(string) == aType || typeof(Talmevel.Numerics.Long1.Range) == aType || typeof(Talmevel.Common.Numerics.Ulong1.Range) == aType || typeof(Talmevel.Common.Numerics.Ulong1.Fraction) == aType)
            {
                // Value types.
                return a == b;
            }
            else if (typeof(byte[]) == aType)
            {
                return CheckEqual(a, b);
            }
            else if (typeof(List<double>) == aType)
            {
                return CheckEqual(a, b);
            }
            else if (typeof(List<string>) == aType)
            {
                return CheckEqual(a, b);
            }
            else if (typeof(List<long>) == aType)
            {
                return CheckEqual(a, b);
            }
            else if (typeof(List<ulong>) == aType)
            {
                return CheckEqual(a, b);
            }
            else if (typeof(List<Fraction>) == aType)
            {
                return CheckEqual(a, b);
            }
            else if (typeof(Struct).IsAssignableFrom(aType))
            {
                // Reasoning: All objects are known here to be the same type.

                if (typeof(Caps) == aType)
                {
                    // Caps is tested first because it is a Struct subtype with its own comparison.
                    // Both objects already share the runtime type Caps here.
                    return Caps.CheckEqual(a, b);
                }
                else
                {
                    return Struct.CheckEqual(a, b);
                }
            }
            else
            {
                // Any runtime type not matched by a branch above throws instead of returning
                // false.
                throw new NotImplementedException("Attempt to compare two instances of type " + aType.ToString() + ".");
            }
        }

        /// <summary>
        /// Returns the instance to its initial state, with a null Value and Type set to
        /// StructFieldType.Null.
        /// </summary>
        public void Unset()
        {
            Value = null;
            Type = StructFieldType.Null;
        }

        /// <summary>
        /// Expects text such as (int)5. The tag between the opening parenthesis and the first
        /// closing one selects the simple type, and the text after it is the value. Traced: for
        /// (int)5 the closing parenthesis is at index 4, so the tag is Substring(1, 3), which is
        /// int, and parsing resumes at index 5.
        /// </summary>
        public static StructFieldValue FromGstreamerString(String unparsed)
        {
            // Null, empty or blank input is rejected before unparsed[0] is read.
            ChkExpect.IsNotNullOrWhiteSpace(unparsed, nameof(unparsed));

            if (unparsed[0] != '(')
            {
                throw new InvalidDataException("The unparsed token " + StringUtil.Enquote(unparsed) + " must begin with an open parenthesis.");
            }

            // Searching from index 1 finds the first closing parenthesis, so a tag can never
            // contain one.
            int closingParenIndex = unparsed.IndexOf(')', 1);
            if (closingParenIndex == -1)
            {
                throw new InvalidDataException("The unparsed token " + StringUtil.Enquote(unparsed) + " does not contain a closing parenthesis.");
            }

            StructFieldValue result = null;

            String tag = unparsed.Substring(1, closingParenIndex - 1);
            StructFieldType.SimpleType sType;
            if (StructFieldType.MapStringToType.TryGetValue(tag, out sType))
            {
                // Value
                result = ParseValue(sType, unparsed, closingParenIndex + 1);
            }
            else
            {
                // An unmapped tag keeps the whole text, tag included, as an Unknown value, and the
                // event is logged rather than thrown.
                result = new StructFieldValue() {Unknown = unparsed };

                ApplicationLogger.LogSafe(EventDefinition.MediaDiscovery_UnrecognizedStructFieldType, unparsed, null);
            }

            return result;
        }

        #region Advanced Private Methods
        /// <summary>
        /// Letters, digits and these six symbols pass through a quoted string unchanged. Every
        /// other character counts as wrapping and is handled by UnwrapString's special cases.
        /// </summary>
        private static readonly HashSet<Char> NonWrappingSymbols = new HashSet<char>() { '_', '-', '+', '/', ':', '.' };

        /// <summary>
        /// For example, a letter, a digit or a period is not wrapping, while a double quote, a
        /// backslash or a space is.
        /// </summary>
        public static bool IsWrapping(Char c)
        {
            return !Char.IsLetterOrDigit(c) && !NonWrappingSymbols.Contains(c);
        }

        /// <summary>
        /// The character at startIndex chooses the form: a double quote means a quoted single
        /// value, '[' a range, and '{' or '&lt;' a list. Anything else is read unquoted to the end
        /// of the string. Bracket errors and UnwrapString failures happen before the try block and
        /// propagate to the caller. Failures inside the try block are logged and turned into an
        /// Unknown value.
        /// </summary>
        private static StructFieldValue ParseValue(StructFieldType.SimpleType simpleType, String unparsed, int startIndex)
        {
            // Guards the read at startIndex. For (int) alone, startIndex equals the length, so the
            // check fails.
            ChkExpect.IsTrue(unparsed.Length > startIndex, "The unparsed string contains only type information and no data: {0}", unparsed);

            StructFieldType.EnrichmentType enrichmentType = StructFieldType.EnrichmentType.Single;

            String tokenString = null;

            Char c = unparsed[startIndex];
            if (c == '"')
            {
                // Only the unwrapped text is kept. The returned index of the closing quote is not
                // used, so any text after that quote is ignored.
                tokenString = UnwrapString(unparsed, startIndex).Item1;
            }
            else if (c == '[')
            {
                enrichmentType = StructFieldType.EnrichmentType.Range;
                // The closing bracket is looked for at the very end of the whole string, not
                // matched to the opening one.
                if (unparsed[unparsed.Length - 1] != ']')
                {
                    throw new InvalidDataException("The token begins with a '[' but does not end with a ']'.");
                }
                else
                {
                    // Cuts out the text between the brackets. For (int)[1,10], startIndex is 5 and
                    // the length is 11, so Substring(6, 4) gives 1,10.
                    tokenString = unparsed.Substring(startIndex + 1, unparsed.Length - startIndex - 2);
                }
            }
            else if (c == '{')
            {
                enrichmentType = StructFieldType.EnrichmentType.List;
                if (unparsed[unparsed.Length - 1] != '}')
                {
                    throw new InvalidDataException("The token begins with a '{' but does not end with a '}'.");
                }
                else
                {
                    tokenString = unparsed.Substring(startIndex + 1, unparsed.Length - startIndex - 2);
                }
            }
            else if (c == '<')
            {
                // Angle brackets are treated the same as braces, as a list.
                enrichmentType = StructFieldType.EnrichmentType.List;
                if (unparsed[unparsed.Length - 1] != '>')
                {
                    throw new InvalidDataException("The token begins with a '<' but does not end with a '>'.");
                }
                else
                {
                    tokenString = unparsed.Substring(startIndex + 1, unparsed.Length - startIndex - 2);
                }
            }
            else
            {
                tokenString = unparsed.Substring(startIndex);
            }

            try
            {
                // Handle remaining gstreamer non-quote wrapping.
                String[] splitValues = null;
                // { } or [ ]
                if (enrichmentType != StructFieldType.EnrichmentType.Single)
                {
                    // Challenge: if the gstreamer supports other wrapping strings instead of brackets, this wont
                    // handle all of those cases.
                    splitValues = tokenString.Split(new Char[] { ',', ' ', '\t', '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);

                    // Commas and whitespace both separate items and empty entries are dropped, so
                    // 1,10 and 1, 10 split the same. A range must give exactly two items. This
                    // exception is caught below like any other parse error.
                    if (enrichmentType == StructFieldType.EnrichmentType.Range)
                    {
                        if (splitValues.Length != 2)
                        {
                            throw new InvalidDataException(String.Format("The range had {0} values, expected 2: {1}", splitValues.Length, unparsed));
                        }
                    }
                }

                // Only Int, Uint and Float have typed range forms. For (int)[1,10] this builds a
                // Long1.Range from 1 and 10, in the order they appear.
                if (enrichmentType == StructFieldType.EnrichmentType.Range)
                {
                    switch (simpleType)
                    {
                        case StructFieldType.SimpleType.Int:
                            // Could be Int64
                            return new StructFieldValue() { IntRange = new Talmevel.Numerics.Long1.Range(Int64.Parse(splitValues[0]), Int64.Parse(splitValues[1])) };

                        case StructFieldType.SimpleType.Uint:
                            return new StructFieldValue() { UintRange = new Talmevel.Common.Numerics.Ulong1.Range(UInt64.Parse(splitValues[0]), UInt64.Parse(splitValues[1])) };

                        // Invariant culture makes the period the decimal separator whatever the
                        // machine's culture is.
                        case StructFieldType.SimpleType.Float:
                            // Depending on the gstreamer library, we might be using floats or doubles.
                            return new StructFieldValue() { FloatRange = new Talmevel.Numerics.Double1.Range(Double.Parse(splitValues[0], CultureInfo.InvariantCulture), Double.Parse(splitValues[1], CultureInfo.InvariantCulture)) };

                        // Other simple types have no range form and are kept as Unknown after
                        // logging.
                        default:
                            ApplicationLogger.LogSafe(EventDefinition.MediaDiscovery_FailedToParseStructFieldValue, simpleType.ToString(), unparsed, null);

                            // parse as opaque
                            return new StructFieldValue() { Unknown = unparsed };
                    }
                }

                // Each split item is parsed separately, so one bad item makes the whole list fail
                // and become Unknown through the catch below.
                if (enrichmentType == StructFieldType.EnrichmentType.List)
                {
                    switch (simpleType)
                    {
                        case StructFieldType.SimpleType.Int:
                            return new StructFieldValue() { IntList = splitValues.Select(x => Int64.Parse(x)).ToList() };

                        case StructFieldType.SimpleType.Uint:
                            return new StructFieldValue() { UintList = splitValues.Select(x => UInt64.Parse(x)).ToList() };

                        case StructFieldType.SimpleType.Float:
                            // Depending on the gstreamer library, we might be using floats or doubles.
                            return new StructFieldValue() { FloatList = splitValues.Select(x => Double.Parse(x, CultureInfo.InvariantCulture)).ToList() };

                        case StructFieldType.SimpleType.Fraction:
                            return new StructFieldValue() { FractionList = splitValues.Select(x => Fraction.Parse(x)).ToList() };

                        // String items are taken exactly as split, with no quote unwrapping.
                        case StructFieldType.SimpleType.String:
                            return new StructFieldValue() { StringList = splitValues.ToList() };

                        default:
                            ApplicationLogger.LogSafe(EventDefinition.MediaDiscovery_FailedToParseStructFieldValue, simpleType.ToString(), unparsed, null);

                            return new StructFieldValue() { Unknown = unparsed };
                    }
                }


                // Guards against any enrichment that the two blocks above do not return from.
                if (enrichmentType != StructFieldType.EnrichmentType.Single)
                {
                    throw new NotImplementedException(String.Format("Failed to handle enrichment type of \"{0}\".", enrichmentType));
                }

                // Single values parse tokenString, which is already unwrapped when the value was
                // quoted.
                switch (simpleType)
                {
                    case StructFieldType.SimpleType.Int:
                        // Could be Int64
                        return new StructFieldValue() { Int = Int64.Parse(tokenString) };

                    case StructFieldType.SimpleType.Uint:
                        return new StructFieldValue() { Uint = UInt64.Parse(tokenString) };

                    case StructFieldType.SimpleType.Float:
                        // Depending on the gstreamer library, we might be using floats or doubles.
                        return new StructFieldValue() { Float = Double.Parse(tokenString, CultureInfo.InvariantCulture) };

                    case StructFieldType.SimpleType.Fraction:
                        return new StructFieldValue() { Fraction = Fraction.Parse(tokenString) };

                    case StructFieldType.SimpleType.String:
                        return new StructFieldValue() { String = tokenString };

                    // Boolean.Parse accepts only true or false, in any letter case and with
                    // surrounding white space.
                    case StructFieldType.SimpleType.Boolean:
                        return new StructFieldValue() { Boolean = Boolean.Parse(tokenString) };

                    case StructFieldType.SimpleType.Buffer:
                        return new StructFieldValue() { Buffer = ParseBuffer(tokenString) };

                    case StructFieldType.SimpleType.DateTime:
                        return new StructFieldValue() { DateTime = ParseDateTime(tokenString) };

                    case StructFieldType.SimpleType.Bitmask:
                        // The first two characters are dropped before hex parsing. For example,
                        // 0x1f becomes 1f, which is 31.
                        return new StructFieldValue() { Bitmask = UInt64.Parse(tokenString.Substring(2), NumberStyles.HexNumber) };

                    case StructFieldType.SimpleType.FlagSet:
                        return new StructFieldValue() { FlagSet = tokenString };

                    // Nested tag lists and structures are handed to their own FromGstreamerString
                    // on the value text.
                    case StructFieldType.SimpleType.TagList:
                        return new StructFieldValue() { TagList = TagList.FromGstreamerString(tokenString) };

                    case StructFieldType.SimpleType.Struct:
                        return new StructFieldValue() { Struct = Struct.FromGstreamerString(tokenString) };

                    case StructFieldType.SimpleType.GType:
                        return new StructFieldValue() { GType = tokenString };

                    default:
                        ApplicationLogger.LogSafe(EventDefinition.MediaDiscovery_FailedToParseStructFieldValue, simpleType.ToString(), unparsed, null);

                        // parse as opaque
                        return new StructFieldValue() { Unknown = unparsed };
                }
            }
            catch (Exception ex)
            {
                // Any exception from the parsing above is logged with the simple type and the
                // original text. This includes a FormatException, an OverflowException or the
                // range count error. The whole text then becomes Unknown.
                ApplicationLogger.LogSafe(EventDefinition.MediaDiscovery_FailedToParseStructFieldValue, simpleType.ToString(), unparsed, ex);

                return new StructFieldValue() { Unknown = unparsed };
            }
        }

        /// <summary>
        /// Reads two hex digits per byte, so the input length must be even. For example, 0aff gives
        /// the bytes 0x0A and 0xFF, and an empty string gives an empty array.
        /// </summary>
        public static byte[] ParseBuffer(String unparsed)
        {
            ChkArg.IsNotNull(unparsed, nameof(unparsed));

            ChkExpect.IsTrue(unparsed.Length % 2 == 0, "The unparsed string {0} has an odd numbered length ({1}).  Expected an even number.", StringUtil.Enquote(unparsed), unparsed.Length);

            // The text must be bare hex digits with no leading prefix.
            ChkExpect.IsFalse(unparsed.StartsWith("0x"), "The unparsed string {0} should not begin with \"0x\".", StringUtil.Enquote(unparsed));

            byte[] output = new byte[unparsed.Length / 2];
            // i steps over the text two characters at a time, and i / 2 is the matching output
            // index.
            for (int i = 0; i < unparsed.Length; i += 2)
            {
                String twoChars = unparsed.Substring(i, 2);
                output[i / 2] = Convert.ToByte(twoChars, 16);
            }

            return output;
        }

        /// <summary>
        /// Parses with en-US formats, allows white space anywhere and treats text without a zone as
        /// UTC. With AssumeUniversal alone, Parse returns local time. ToUniversalTime converts it
        /// back, so the result has Kind Utc.
        /// </summary>
        private static DateTime ParseDateTime(String unparsed)
        {
            return DateTime.Parse(unparsed, System.Globalization.CultureInfo.GetCultureInfo("en-US").DateTimeFormat, DateTimeStyles.AllowInnerWhite | DateTimeStyles.AllowLeadingWhite | DateTimeStyles.AllowTrailingWhite | DateTimeStyles.AssumeUniversal).ToUniversalTime();
        }

        /// <summary>
        /// Reads a double-quoted string starting at startIndex and returns its unescaped contents
        /// with the index of the closing quote. For example, for the seven characters quote, a,
        /// backslash, 1, 0, 1, quote, it returns the text aA and index 6.
        /// </summary>
        public static (String, int) UnwrapString(String unparsed, int startIndex)
        {
            ChkArg.IsNotNull(unparsed, nameof(unparsed));
            ChkExpect.IsTrue(startIndex >= 0, "The start index cannot be negative.");
            // The opening quote must be followed by at least one more character, so a lone
            // trailing quote is rejected before the loop.
            ChkExpect.IsTrue(startIndex < unparsed.Length - 1, "The start index must be at least 1 character away from the tail end of the string.");
            ChkExpect.IsTrue(unparsed[startIndex] == '"', "The start index must be on a double-quotation mark (beginning the wrapped string).");

            StringBuilder unwrapped = new StringBuilder();
            int unparsedIndex = startIndex;
            // The pre-increment skips the opening quote on the first pass.
            while (++unparsedIndex < unparsed.Length)
            {
                Char c = unparsed[unparsedIndex];

                if (!IsWrapping(c))
                {
                    unwrapped.Append(c);
                }
                else if (c == '"')
                {
                    // Returns on the first unescaped quote. Anything after it is left to the
                    // caller.
                    return (unwrapped.ToString(), unparsedIndex);
                }
                else if (c == '\\')
                {
                    // Non-control characters can be escaped to avoid ambiguity, and quote characters can be escaped
                    // to avoid ending the encoding they are in. Escape sequences are written in the form \c, where c is some character in the range 0..255. 
                    if (unparsedIndex >= unparsed.Length - 1)
                    {
                        // A backslash needs a following character to escape, so it cannot be the
                        // last character.
                        throw new StructParsingException(unparsed, "The unparsed string cannot end in a backslash.");
                    }

                    // The character after the backslash is consumed here, so an escaped quote or
                    // backslash never reaches the checks above.
                    c = unparsed[++unparsedIndex];
                    if (c >= '0' && c <= '3')
                    {
                        // Octal escape sequence: Octal escape sequences are written as \e, where e is a 3 digit number 
                        // in the range 000..377 representing a character code in octal. 
                        if (unparsedIndex < unparsed.Length - 2)
                        {
                            // Reached only when two characters follow the first digit, so the two
                            // reads here stay inside the string.
                            Char second = unparsed[++unparsedIndex];
                            if (second >= '0' && second < '8')
                            {
                                Char third = unparsed[++unparsedIndex];
                                if (third >= '0' && third < '8')
                                {
                                    // The code point is first*64 + second*8 + third. For example,
                                    // \101 gives 64 + 0 + 1 = 65, the letter A, and \377 gives
                                    // 255.
                                    unwrapped.Append((char)(third - '0' + ((second - '0') << 3) + ((c - '0') << 6)));
                                    continue;
                                }
                            }
                        }

                        // Reached when too few characters remain, or when the second or third
                        // digit is not 0 to 7.
                        throw new StructParsingException(unparsed, String.Format("Near position {0}, an octal escape sequence must have 3 numbers; ", unparsedIndex) +
                                                                    String.Format("the first decimal digit ({0}) must be less than 4, followed by two ", c) +
                                                                    "decimal digits less than 8.");
                    }
                    else
                    {
                        // Quote character or backslash.
                        unwrapped.Append(c);
                    }
                }
                else
                {
                    // Any other wrapping character, such as a space or a comma, must be escaped.
                    // Finding one bare ends parsing with an exception.
                    throw new StructParsingException(unparsed, String.Format("Failed to unwrap the string at position {0}, unexpected character '{1}'.", unparsedIndex, c));
                }
            }

            // The loop ran out of text without finding an unescaped closing quote. The message
            // reports where the string started.
            throw new StructParsingException(unparsed, String.Format("Failed to unwrap the string at position {0}, closing quotation was not found.", startIndex));
        }

        #endregion
    }
}
