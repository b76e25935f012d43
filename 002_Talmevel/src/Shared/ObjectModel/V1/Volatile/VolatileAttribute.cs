/*
 * Marks a property as volatile and names its stored key, with an optional default-value property
 * and an optional related property.
 */
using System;

namespace Talmevel.Shared.ObjectModel.V1.Volatile
{
    [AttributeUsage(AttributeTargets.Property)]
    public class VolatileAttribute : Attribute
    {
        public string PropertyName { get; private set; }

        public string DefaultValuePropertyName { get; set; }

        public string RelatedPropertyName { get; set; }

        public VolatileAttribute(string propertyName)
        {
            PropertyName = propertyName;
        }
    }
}
