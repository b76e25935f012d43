using System;

namespace Talmevel.Shared.ObjectModel.V1
{
    /// <summary>
    /// Marker attribute to identify Talmevel Objects
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class TalmevelObjectAttribute : Attribute
    {
        /// <summary>
        /// Underlying type
        /// </summary>
        public TalmevelObjectType Type { get; private set; }
        /// <summary>
        /// The kind is fixed at construction; the private setter means reflection readers always
        /// see the value passed here.
        /// </summary>
        public TalmevelObjectAttribute( TalmevelObjectType type )
        {
            Type = type;
        }
    }
}
