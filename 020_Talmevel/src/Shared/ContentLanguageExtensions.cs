using Talmevel.Common;
using Talmevel.Shared.DescriptiveEnum;
using System;

namespace Talmevel.Shared
{
    /// <summary>
    ///     Language extensions for a main application langauge.
    /// </summary>
    public static class ContentLanguageExtensions
    {
        /// <summary>
        ///     Get a localized named for a Cultural enumeration.
        /// </summary>
        /// <param name="language"></param>
        /// <returns></returns>
        public static string ToCulturedLanguage(this ContentLanguage language)
        {
            return ((Enum)language).GetPrimaryDescription();
        }

        /// <summary>
        ///     Convert a main application Culture to a common language name.  This isn't culture language specific. 
        ///     Typically this is to English Language names, but we may have enumerations that break on other sorts of 
        ///     variations and may need this expanded.
        /// </summary>
        /// <param name="language"></param>
        /// <returns></returns>
        public static string ToLanguage(this ContentLanguage language)
        {
            string description = language.ToCulturedLanguage();
            // The name ends before the first '[' or '(' so a qualifier is cut off; "English (USA)"
            // gives "English".
            int index = description.IndexOfAny(new char[] { '[', '(' });
            // With no bracket the whole description is kept, only trimmed.
            if (index != -1)
            {
                // Trim removes the space that sat before the bracket.
                return description.Substring(0, index).Trim();
            }
            return description.Trim();
        }

        /// <summary>
        ///     Convert a main application Culture to a search language.
        /// </summary>
        /// <param name="language"></param>
        /// <returns></returns>
        public static string ToIndexLanguage(this ContentLanguage language)
        {
            return IndexLanguage.FromContentLanguage(language);
        }
    }
}
