using Talmevel.Shared.DescriptiveEnum;

namespace Talmevel.Shared
{
    public static class ContentLanguageExtensions
    {
        /// <summary>
        /// Returns the language from a given content language with region.
        /// </summary>
        public static string ToCulturedLanguage(this ContentLanguage language)
        {
            // Returns the enum's primary description, which may carry a region in brackets or
            // parentheses.
            return DescriptiveEnum.DescriptiveEnum.GetPrimaryDescription(language);
        }

        /// <summary>
        /// Returns just the language from a given content language.
        /// </summary>
        public static string ToLanguage(this ContentLanguage language)
        {
            // Cuts at the first '[' or '(' and trims. For example, a description "Spanish
            // (Mexico)" gives "Spanish".
            var cultureLanguage = ToCulturedLanguage(language);
            var pos = cultureLanguage.IndexOfAny(new[] { '[', '(' });
            if(pos != -1)
            {
                return cultureLanguage.Substring(0, pos).Trim();
            }

            return cultureLanguage.Trim();
        }

        /// <summary>
        /// Converts a non-null language to IndexLanguage
        /// </summary>
        public static string ToIndexLanguage(this ContentLanguage language) => IndexLanguage.FromContentLanguage(language);
    }
}
