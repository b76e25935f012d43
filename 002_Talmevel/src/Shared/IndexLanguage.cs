/*
 * Converts between ContentLanguage values and index language suffixes made of an underscore and a
 * short language code, such as _en or _zh-cn. The two switches are not exact inverses: several
 * ContentLanguage values share a suffix, so a round trip can return a different value. Both
 * directions throw an EventDefinition-based exception for any value they do not list.
 */
using Talmevel.Common;
using Talmevel.Log.Application;
using System;

namespace Talmevel.Shared
{
    public static class IndexLanguage
    {
        /// <summary>
        /// Prefix on every suffix; ToContentLanguage strips exactly one character after checking
        /// for it, so it relies on this being one character long.
        /// </summary>
        public static readonly string delimiter = "_";

        public static string FromContentLanguage( ContentLanguage language)
        {
            switch (language)
            {
                // Unspecified and EnglishStrict both map to _en, which ToContentLanguage turns
                // back into LanguageEnglish, so these two values do not survive a round trip.
                case ContentLanguage.LanguageUnspecified:
                case ContentLanguage.LanguageEnglish:
                case ContentLanguage.LanguageEnglishStrict:
                    return IndexLanguage.delimiter + "en";
                // Both Spanish sort orders share _es, and the reverse mapping always yields the
                // international sort.
                case ContentLanguage.LanguageSpanishTraditionalSort:
                case ContentLanguage.LanguageSpanishInternationalSort:
                    return IndexLanguage.delimiter + "es";
                case ContentLanguage.LanguageGerman:
                    return IndexLanguage.delimiter + "de";
                case ContentLanguage.LanguageFrench:
                    return IndexLanguage.delimiter + "fr";
                case ContentLanguage.LanguageDutch:
                    return IndexLanguage.delimiter + "nl";
                case ContentLanguage.LanguageThai:
                    return IndexLanguage.delimiter + "th";
                case ContentLanguage.LanguageChineseSimplified:
                    return IndexLanguage.delimiter + "zh-cn";
                case ContentLanguage.LanguageChineseTraditional:
                    return IndexLanguage.delimiter + "zh-tw";
                case ContentLanguage.LanguageKorean:
                    return IndexLanguage.delimiter + "ko";
                case ContentLanguage.LanguageJapanese:
                    return IndexLanguage.delimiter + "ja";
                case ContentLanguage.LanguageRussian:
                    return IndexLanguage.delimiter + "ru";
                case ContentLanguage.LanguagePortuguese:
                    return IndexLanguage.delimiter + "pt";
                case ContentLanguage.LanguagePolish:
                    return IndexLanguage.delimiter + "pl";
                case ContentLanguage.LanguageDanish:
                    return IndexLanguage.delimiter + "da";
                case ContentLanguage.LanguageFinnish:
                    return IndexLanguage.delimiter + "fi";
                case ContentLanguage.LanguageHungarian:
                    return IndexLanguage.delimiter + "hu";
                case ContentLanguage.LanguageNorwegian:
                    return IndexLanguage.delimiter + "no";
                case ContentLanguage.LanguageSwedish:
                    return IndexLanguage.delimiter + "sv";
                case ContentLanguage.LanguageItalian:
                    return IndexLanguage.delimiter + "it";
                // Any enum value not listed above, including a value cast from an undefined
                // integer, throws instead of falling back to a default.
                default:
                    throw EventDefinition.SolrLanguageConversion_UnknownContentLanguage.ToException(language);
            }
        }

        public static ContentLanguage ToContentLanguage(string language)
        {
            // ChkArg checks that the input is non-blank and starts with the delimiter before
            // Substring runs.
            ChkArg.IsNotNullOrWhiteSpace(language, "language must not be null or empty");
            ChkArg.IsTrue(language.StartsWith(IndexLanguage.delimiter),
                "language must begin with delimiter = " + IndexLanguage.delimiter);

            // Matching is exact and case-sensitive, so _EN or _en-us reach the default and throw.
            // Example: _zh-tw becomes zh-tw and maps to LanguageChineseTraditional.
            switch (language.Substring(1))
            {
                case "en":
                    return ContentLanguage.LanguageEnglish;
                case "es":
                    return ContentLanguage.LanguageSpanishInternationalSort;
                case "de":
                    return ContentLanguage.LanguageGerman;
                case "fr":
                    return ContentLanguage.LanguageFrench;
                case "nl":
                    return ContentLanguage.LanguageDutch;
                case "zh-cn":
                    return ContentLanguage.LanguageChineseSimplified;
                case "zh-tw":
                    return ContentLanguage.LanguageChineseTraditional;
                case "ko":
                    return ContentLanguage.LanguageKorean;
                case "ja":
                    return ContentLanguage.LanguageJapanese;
                case "pt":
                    return ContentLanguage.LanguagePortuguese;
                case "pl":
                    return ContentLanguage.LanguagePolish;
                case "da":
                    return ContentLanguage.LanguageDanish;
                case "fi":
                    return ContentLanguage.LanguageFinnish;
                case "hu":
                    return ContentLanguage.LanguageHungarian;
                case "no":
                    return ContentLanguage.LanguageNorwegian;
                case "sv":
                    return ContentLanguage.LanguageSwedish;
                case "ru":
                    return ContentLanguage.LanguageRussian;
                case "it":
                    return ContentLanguage.LanguageItalian;
                case "th":
                    return ContentLanguage.LanguageThai;
                default:
                    throw EventDefinition.SolrLanguageConversion_UnknownContentLanguage.ToException(language);
            }
        }
    }
}
