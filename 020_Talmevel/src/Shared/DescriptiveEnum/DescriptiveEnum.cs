using System;
using System.Linq;
using System.Reflection;

namespace Talmevel.Shared.DescriptiveEnum
{
    public static class DescriptiveEnum
    {
        /// <summary>
        /// The EnumDescription text of the member with this value, or the first-declared member's name when none has one.
        /// The member is found by value, not by ToString(), which may print any one of several names of one value.
        /// </summary>
        public static string GetPrimaryDescription(this Enum value)
        {
            var fields = value.GetType().GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => Equals(f.GetValue(null), value)).ToList();
            EnumDescriptionAttribute attribute = fields.Select(f => f.GetCustomAttribute<EnumDescriptionAttribute>()).FirstOrDefault(a => a != null);
            return attribute?.Description ?? fields.FirstOrDefault()?.Name ?? value.ToString();
        }
    }
}
