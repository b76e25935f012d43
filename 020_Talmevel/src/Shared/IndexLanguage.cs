using Talmevel.Common;
using Talmevel.Log.Application;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Talmevel.Shared
{
    /// <summary>
    /// Utilities for dealing with language ids used in document index.
    /// </summary>
    public static class IndexLanguage
    {
        /// <summary>
        /// Delimiter in the language string used to represent a language index.
        /// </summary>
        public static readonly string delimiter = "_";

        /// <summary>
        /// Array of language code string. Retrieved once on the first call to IndexLanguages() and stored.
        /// </summary>
        static string[] languageCodes = null;

        /// <summary>
        /// Array of language codev for the ContentLanguage. Retrieved once on the first call to ContentLanguages() and stored.
        /// </summary>
        static ContentLanguage[] contentLanguages = null;

        /// <summary>
        /// Convert from ContentLanguage to solr language index.
        /// </summary>
        /// <param name="language"></param>
        /// <returns></returns>
        public static string FromContentLanguage(ContentLanguage language)
        {
            // Several enum values can share one suffix, so this mapping is many-to-one and
            // ToContentLanguage cannot always return the value passed in here. Every result starts
            // with the delimiter, for example English_GBR gives "_en".
            switch (language)
            {
                case ContentLanguage.English_USA:
                case ContentLanguage.English_GBR:
                case ContentLanguage.English_AUS:
                    return delimiter + "en";
                case ContentLanguage.Spanish_MEX:
                case ContentLanguage.Spanish_ESP:
                    return delimiter + "es";
                case ContentLanguage.German:
                    return delimiter + "de";
                case ContentLanguage.French:
                    return delimiter + "fr";
                case ContentLanguage.Dutch:
                    return delimiter + "nl";
                case ContentLanguage.Thai:
                    return delimiter + "th";
                case ContentLanguage.Chinese_Simplified:
                    return delimiter + "zh-cn";
                case ContentLanguage.Chinese_Traditional:
                    return delimiter + "zh-tw";
                case ContentLanguage.Korean:
                    return delimiter + "ko";
                case ContentLanguage.Japanese:
                    return delimiter + "ja";
                case ContentLanguage.Russian:
                    return delimiter + "ru";
                case ContentLanguage.Portuguese:
                    return delimiter + "pt";
                case ContentLanguage.Polish:
                    return delimiter + "pl";
                case ContentLanguage.Danish:
                    return delimiter + "da";
                case ContentLanguage.Finnish:
                    return delimiter + "fi";
                case ContentLanguage.Hungarian:
                    return delimiter + "hu";
                case ContentLanguage.Norwegian:
                    return delimiter + "no";
                case ContentLanguage.Swedish:
                    return delimiter + "sv";
                case ContentLanguage.Italian:
                    return delimiter + "it";
                default:
                    // Any enum value not listed here, including one added to ContentLanguage
                    // later, throws, which also makes IndexLanguages() throw because it maps every
                    // defined value.
                    throw EventDefinition.SolrLanguageConversion_UnknownContentLanguage.ToException(language);
            }
        }

        /// <summary>
        /// Convert from solr language index to ContentLanguage enum. Throw runtime exception if invalid.
        /// </summary>
        /// <param name="language"></param>
        /// <returns></returns>
        public static ContentLanguage ToContentLanguage(string language)
        {
            ChkArg.IsNotNullOrWhiteSpace(language, "language must not be null or empty");
            // The check only tests the prefix, and the first character is dropped below, so this
            // relies on the delimiter being one character long.
            ChkArg.IsTrue(language.StartsWith(delimiter), "language must begin with delimiter = " + delimiter);

            // For "_zh-cn" this leaves "zh-cn"; matching is exact and case-sensitive, so "_EN"
            // throws.
            string code = language.Substring(1);
            switch (code)
            {
                // English_GBR and English_AUS both map to "_en" as well, so a round trip of either
                // comes back as English_USA.
                case "en":
                    // Always default to English_USA for English
                    return ContentLanguage.English_USA;
                // Spanish_MEX also maps to "_es", so it comes back as Spanish_ESP.
                case "es":
                    // Always default to Spanish_ESP for Spanish
                    return ContentLanguage.Spanish_ESP;
                case "de":
                    return ContentLanguage.German;
                case "fr":
                    return ContentLanguage.French;
                case "nl":
                    return ContentLanguage.Dutch;
                case "zh-cn":
                    return ContentLanguage.Chinese_Simplified;
                case "zh-tw":
                    return ContentLanguage.Chinese_Traditional;
                case "ko":
                    return ContentLanguage.Korean;
                case "ja":
                    return ContentLanguage.Japanese;
                case "pt":
                    return ContentLanguage.Portuguese;
                case "pl":
                    return ContentLanguage.Polish;
                case "da":
                    return ContentLanguage.Danish;
                case "fi":
                    return ContentLanguage.Finnish;
                case "hu":
                    return ContentLanguage.Hungarian;
                case "no":
                    return ContentLanguage.Norwegian;
                case "sv":
                    return ContentLanguage.Swedish;
                case "ru":
                    return ContentLanguage.Russian;
                case "it":
                    return ContentLanguage.Italian;
                case "th":
                    return ContentLanguage.Thai;
            }

            // Reached only when no case matched, so an unknown suffix throws rather than falling
            // back to a default language.
            throw EventDefinition.SolrLanguageConversion_UnknownContentLanguage.ToException(language);
        }

        /// <summary>
        /// Get all distinct solr language index strings for the defined ContentLanguage values.
        /// </summary>
        /// <returns></returns>
        public static string[] IndexLanguages()
        {
            // The lazy fill is not locked; concurrent first calls may each build the set, and the
            // last assignment wins with equal contents.
            if (languageCodes == null)
            {
                // A set removes the duplicate suffixes from variants that share a language, so
                // English_USA, English_GBR and English_AUS add one "_en" entry.
                HashSet<string> set = new HashSet<string>();
                foreach (ContentLanguage contentLanguage in Enum.GetValues(typeof(ContentLanguage)))
                {
                    set.Add(FromContentLanguage(contentLanguage));
                }

                // HashSet gives no guaranteed order, so callers should not rely on the order of
                // this array.
                languageCodes = set.ToArray();
            }

            // The cached array itself is returned, so a caller that writes into it changes what
            // every later caller sees.
            return languageCodes;
        }

        /// <summary>
        /// Get all defined ContentLanguage values.
        /// </summary>
        /// <returns></returns>
        public static ContentLanguage[] ContentLanguages()
        {
            if (contentLanguages == null)
            {
                // get all the defined language codes
                contentLanguages = (ContentLanguage[])Enum.GetValues(typeof(ContentLanguage));
            }

            // The same cached array is shared by all callers, so changes made to it by one caller
            // are seen by the rest.
            return contentLanguages;
        }
    }
}
