using Talmevel.Data.Public.Keys;
using System;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// All the viewer engagements in a particular bucket (bucket range of 30 seconds)
    /// </summary>
    public class HeatMapAnalytics : ModelBase<Guid>
    {
        /// <summary>
        /// The time in seconds when this bucket starts.
        /// Use this as the x-coordinate
        /// </summary>
        public double BucketStart { get; set; }

        /// <summary>
        /// Number of views in this bucket
        /// </summary>
        public int Views { get; set; }
        
        /// <summary>
        /// Number of notes in this bucket
        /// </summary>
        public int Notes { get; set; }
        
        /// <summary>
        /// Number of comments in this bucket
        /// </summary>
        public int Comments { get; set; }

        /// <summary>
        /// Instantiates a new HeatMapAnalytics.
        /// </summary>
        public HeatMapAnalytics() : base(HeatMapAnalytics.ClassName)
        { }

        /// <summary>
        /// The type name for this model
        /// </summary>
        public static readonly string ClassName = typeof(HeatMapAnalytics).Name;

        /// <summary>
        /// Returns true if the given typeName is the same as this class.
        /// </summary>
        public static bool IsTypeName(string typeName)
        {
            // The comparison ignores case, and a null typeName returns false.
            return string.Equals(typeName, ClassName, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Returns true if the given <see cref="ModelBase"/> has the same type name as this class.
        /// </summary>
        public static bool IsType(ModelBase model)
        {
            // The model must not be null, because its TypeName is read directly.
            return IsTypeName(model.TypeName);
        }
    }
}
