/*
 * Models a field's type as a basic kind paired with an enrichment that marks it as a single value,
 * a range or a list. It also keeps lookup tables between textual type names and kinds. The static
 * constructor builds the name-to-kind table by inverting the kind-to-names table. Equality and
 * hashing compare both parts, so two separately built instances with the same parts are
 * interchangeable.
 */
using System;
using System.Collections.Generic;

namespace Talmevel.Media.Composition.Discovery
{
    public class StructFieldType
    {
        /// <summary>
        /// Filled by the static constructor, which runs after the MapTypeToString initializer, so
        /// that table is already populated.
        /// </summary>
        public static readonly IReadOnlyDictionary<string, SimpleType> MapStringToType;

        /// <remarks>
        ///  The list of names for each type seem repetitive, but they are
        ///  actually fairly specific key words that are required to be
        ///  kept distinct due to rules on generated fields.
        /// </remarks>
        public static readonly IReadOnlyDictionary<SimpleType, IReadOnlyList<string>> MapTypeToString = new Dictionary<SimpleType, IReadOnlyList<string>>
        {
            { SimpleType.Int, new List<string>() { "int", "i", "gint64", "glong", "gint" } },
            { SimpleType.Uint, new List<string>() { "uint", "u", "guint64", "gulong", "guint" } },
            { SimpleType.Float, new List<string>() { "double", "float", "d", "f" } },
            { SimpleType.Buffer, new List<string>() { "buffer" } },
            { SimpleType.Fraction, new List<string>() { "fraction" } },
            { SimpleType.Boolean, new List<string>() { "boolean", "bool", "b" } },
            { SimpleType.String, new List<string>() { "string", "str", "s" } },
            { SimpleType.DateTime, new List<string>() { "datetime", "date" } },
            { SimpleType.Bitmask, new List<string>() { "bitmask" } },
            { SimpleType.FlagSet, new List<string>() { "flagset" } },
            { SimpleType.TagList, new List<string>() { "taglist" } },
            { SimpleType.Struct, new List<string>() { "structure" } },
            { SimpleType.GType, new List<string>() { "type" } }
        };

        static StructFieldType()
        {
            Dictionary<string, SimpleType> mapStringToType = new Dictionary<string, SimpleType>();
            // Flattens each kind's alias list, so for example "i", "gint" and "int" all map to
            // Int.
            foreach (KeyValuePair<SimpleType, IReadOnlyList<string>> keyValue in MapTypeToString)
            {
                foreach (string name in keyValue.Value)
                {
                    // Indexer assignment overwrites rather than throws if a name were listed under
                    // two kinds.
                    mapStringToType[name] = keyValue.Key;
                }
            }
            MapStringToType = mapStringToType;
        }

        /// <summary>
        /// Builds a new instance on each access. Callers should compare it with == or Equals rather
        /// than by reference.
        /// </summary>
        public static StructFieldType Null => new StructFieldType(SimpleType.Null, EnrichmentType.Single);

        public EnrichmentType Enrichment { get; protected set; }

        public SimpleType Simple { get; protected set; }

        public enum EnrichmentType
        {
            /// <summary>
            /// Being zero, Single is the default for an uninitialised enrichment value.
            /// </summary>
            Single = 0,
            Range,
            List
        }

        public enum SimpleType
        {
            /// <summary>
            /// Being zero, Null is what default(SimpleType) yields, which IsNull treats as no type.
            /// </summary>
            Null = 0,
            Unknown,
            Int,
            Uint,
            Float,
            Fraction,
            String,
            Boolean,
            Buffer,
            DateTime,
            Bitmask,
            FlagSet,
            TagList,
            Struct,
            GType
        }

        public StructFieldType(SimpleType simple, EnrichmentType enrichment = EnrichmentType.Single)
        {
            this.Simple = simple;
            this.Enrichment = enrichment;
        }

        public bool IsNull => Simple == SimpleType.Null;

        public override string ToString()
        {
            string retVal = this.Simple.ToString();
            // Single enrichment is left implicit, so Int prints as "Int" while Int with Range
            // prints as "Int,Range".
            if (Enrichment != EnrichmentType.Single)
            {
                retVal += $",{this.Enrichment}";
            }
            return retVal;
        }

        public static bool operator ==(StructFieldType a, StructFieldType b)
        {
            // Uses "is null" so the check does not call this overloaded operator again and
            // recurse.
            if (a is null && b is null) return true;
            else if (a is null || b is null) return false;
            else return (a.Enrichment == b.Enrichment) && (a.Simple == b.Simple);
        }

        public static bool operator !=(StructFieldType a, StructFieldType b) => !(a == b);

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (obj is StructFieldType cast)
            {
                return (cast.Enrichment == Enrichment) && (cast.Simple == Simple);
            }
            return false;
        }

        public override int GetHashCode()
        {
            // Hashes the same two parts Equals compares, keeping equal instances in the same hash
            // bucket.
            return ((int)Simple, (int)Enrichment).GetHashCode();
        }
    }
}
