using System;

namespace Talmevel.Shared.DescriptiveEnum
{
    /// <summary>
    /// Text shown for an enum member. Custom carries a marker for the screens that list the members (for example
    /// "HideEnumValue"), Order the position in such a list.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class EnumDescriptionAttribute : Attribute
    {
        public EnumDescriptionAttribute()
        {
        }

        public EnumDescriptionAttribute(string description)
        {
            Description = description;
        }

        public string Description { get; set; }

        public string Custom { get; set; }

        public int Order { get; set; }
    }
}
