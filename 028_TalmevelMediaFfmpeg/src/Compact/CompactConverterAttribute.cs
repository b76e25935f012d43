using System;

namespace Talmevel.Media.Ffmpeg.Compact
{
    /// <summary>
    /// Names the ICompactConverter that reads and writes a property in ffprobe's compact output format (CompactSerializer).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class CompactConverterAttribute : Attribute
    {
        /// <summary>
        /// A type implementing ICompactConverter of the property's type, with a parameterless constructor.
        /// </summary>
        public Type ConverterType { get; }

        /// <summary>
        /// The arguments CompactSerializerPropertyInfo passes to CreateInstance (which takes none).
        /// </summary>
        public object[] ConverterParameters { get; } = new object[0];

        public CompactConverterAttribute(Type converterType)
        {
            ConverterType = converterType;
        }

        public ICompactConverter<T> CreateInstance<T>()
        {
            return (ICompactConverter<T>)Activator.CreateInstance(ConverterType);
        }
    }
}
