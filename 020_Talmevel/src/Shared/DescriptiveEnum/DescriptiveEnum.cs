using System;
using System.Reflection;

namespace Talmevel.Shared.DescriptiveEnum
{
    public static class DescriptiveEnum
    {
        /// <summary>
        /// The member's EnumDescription text, or the member name when it has none.
        /// </summary>
        public static string GetPrimaryDescription(this Enum value)
        {
            FieldInfo field = value.GetType().GetField(value.ToString(), BindingFlags.Public | BindingFlags.Static);
            EnumDescriptionAttribute attribute = field?.GetCustomAttribute<EnumDescriptionAttribute>();
            return attribute?.Description ?? value.ToString();
        }
    }
}
