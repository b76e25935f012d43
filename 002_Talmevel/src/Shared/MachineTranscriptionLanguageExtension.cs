/*
 * Maps a MachineTranscriptionLanguage value to the code string attached to its enum member through
 * LanguageCodeAttribute, read by reflection.
 */
using System;

namespace Talmevel.Shared
{
    public class LanguageCodeAttribute : Attribute
    {
        protected string code;

        public LanguageCodeAttribute(string code)
        {
            this.code = code;
        }

        public string Code { get { return this.code; } }
    }

    public static class MachineTranscriptionLanguageExtension
    {
        public static string ToCode(this MachineTranscriptionLanguage value)
        {
            // Finds the member's field by its name, then gathers only LanguageCodeAttribute
            // instances on it, so the array cast matches.
            var attributes = (LanguageCodeAttribute[])value.GetType().GetField(value.ToString()).GetCustomAttributes(typeof(LanguageCodeAttribute), false);

            if (attributes.Length > 0)
            {
                return attributes[0].Code;
            }
            else
            {
                // A member without the attribute yields an empty string.
                return string.Empty;
            }
        }
    }
}
