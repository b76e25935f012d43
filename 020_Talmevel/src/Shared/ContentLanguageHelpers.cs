/*
 * Maps ContentLanguage values to IETF tags and to display names through two static dictionaries,
 * and sorts languages into groups for caption layout. GetLanguageTag and GetFriendlyLanguageName
 * each read one dictionary and throw ArgumentException for a language with no entry. A language
 * added to one table but not the other therefore fails in only one of the two calls.
 * IsWhitespaceSeparated builds on IsAsianLanguage but takes Korean back out of the Asian group.
 * GetOEMCaptionLanguages does not use the dictionaries and returns a fixed two-language list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Talmevel.Shared
{
    /// <summary>
    /// A class to collect helper methods that make it easy to work with contentLanguage
    /// This is going to be required to make it easier to have content language drive CaptionRenderingType
    /// </summary>
    public class ContentLanguageHelpers
    {
        /// <summary>
        /// Keyed by the same 22 languages as FriendlyLanguageName. Tags are a bare language subtag
        /// ("da", "fr") or a language plus region ("en-AU", "zh-TW") where regional variants are
        /// told apart. The collection initializer calls Add, so a repeated key throws while the
        /// static fields are initialized, and each later use of the class then throws
        /// TypeInitializationException instead of failing one lookup.
        /// </summary>
        protected static Dictionary<ContentLanguage, string> IETFLanguageCodes = new Dictionary<ContentLanguage, string>
                                                                                     {
                                                                                         {ContentLanguage.Chinese_Simplified,  "zh-CN"},
                                                                                         {ContentLanguage.Chinese_Traditional, "zh-TW"},
                                                                                         {ContentLanguage.Danish,              "da"   },
                                                                                         {ContentLanguage.Dutch,               "nl"   },
                                                                                         {ContentLanguage.English_AUS,         "en-AU"},
                                                                                         {ContentLanguage.English_GBR,         "en-GB"},
                                                                                         {ContentLanguage.English_USA,         "en-US"},
                                                                                         {ContentLanguage.Finnish,             "fi"   },
                                                                                         {ContentLanguage.French,              "fr"   },
                                                                                         {ContentLanguage.German,              "de"   },
                                                                                         {ContentLanguage.Hungarian,           "hu"   },
                                                                                         {ContentLanguage.Italian,             "it"   },
                                                                                         {ContentLanguage.Japanese,            "ja"   },
                                                                                         {ContentLanguage.Korean,              "ko"   },
                                                                                         {ContentLanguage.Norwegian,           "nb"   },
                                                                                         {ContentLanguage.Polish,              "pl"   },
                                                                                         {ContentLanguage.Portuguese,          "pt"   },
                                                                                         {ContentLanguage.Russian,             "ru"   },
                                                                                         {ContentLanguage.Spanish_ESP,         "es-ES"},
                                                                                         {ContentLanguage.Spanish_MEX,         "es-MX"},
                                                                                         {ContentLanguage.Swedish,             "sv"   },
                                                                                         {ContentLanguage.Thai,                "th"   },
                                                                                         };

        /// <summary>
        /// Display strings give the language's own name with the English name in brackets. For
        /// example, Spanish_MEX gives "Español (México) [Spanish]", while the English variants
        /// carry only the region in parentheses. Entries are in a different order from
        /// IETFLanguageCodes, so to check that both tables cover the same languages, compare keys,
        /// not positions.
        /// </summary>
        protected static Dictionary<ContentLanguage, string> FriendlyLanguageName = new Dictionary<ContentLanguage, string>
                                                                                     {
                                                                                         {ContentLanguage.English_USA,         "English (United States)" },
                                                                                         {ContentLanguage.English_GBR,         "English (United Kingdom)"},
                                                                                         {ContentLanguage.Spanish_MEX,         "Español (México) [Spanish]"},
                                                                                         {ContentLanguage.Spanish_ESP,         "Español (España) [Spanish]"},
                                                                                         {ContentLanguage.German,              "Deutsch [German]"},
                                                                                         {ContentLanguage.French,              "Français [French]"   },
                                                                                         {ContentLanguage.Dutch,               "Nederlands [Dutch]" },
                                                                                         {ContentLanguage.Chinese_Simplified,  "简体中文 [Simplified Chinese]"},
                                                                                         {ContentLanguage.Chinese_Traditional, "繁體中文 [Traditional Chinese]"},
                                                                                         {ContentLanguage.Korean,              "한국어 [Korean]"},
                                                                                         {ContentLanguage.Japanese,            "日本語 [Japanese]"},
                                                                                         {ContentLanguage.Russian,             "Русский [Russian]"},
                                                                                         {ContentLanguage.Portuguese,          "Português [Portuguese]"},
                                                                                         {ContentLanguage.Polish,              "Język polski [Polish]" },
                                                                                         {ContentLanguage.English_AUS,         "English (Australia)"},
                                                                                         {ContentLanguage.Danish,              "Dansk [Danish]"},
                                                                                         {ContentLanguage.Finnish,             "Suomi [Finnish]"},
                                                                                         {ContentLanguage.Hungarian,           "Magyar [Hungarian]"},
                                                                                         {ContentLanguage.Norwegian,           "Norsk [Norwegian]"},
                                                                                         {ContentLanguage.Swedish,             "Svenska [Swedish]"},
                                                                                         {ContentLanguage.Italian,             "Italiano [Italian]"},
                                                                                         {ContentLanguage.Thai,                "ไทย [Thai]"},
                                                                                     };

        /// <summary>
        /// Returns a read only collection of the content languages which are generatable by Serif
        /// </summary>
        /// <returns></returns>
        public static ReadOnlyCollection<ContentLanguage> GetOEMCaptionLanguages()
        {
            // A new list and read-only wrapper are built on each call, so callers cannot add to or
            // remove from the result, and one caller's instance is never shared with another's.
            // Only English_USA and English_GBR are returned.
            ReadOnlyCollection<ContentLanguage> languages = new ReadOnlyCollection<ContentLanguage>(new List<ContentLanguage>()
                               {
                                ContentLanguage.English_USA,
                                ContentLanguage.English_GBR,
                               });
            return languages;
        }

        /// <summary>
        /// Given a content languge tell us if it is one of the asian languages or not.
        /// </summary>
        /// <param name="contentLanguage"></param>
        /// <returns></returns>
        public static bool IsAsianLanguage(ContentLanguage contentLanguage)
        {
            // Five languages count as Asian here: both Chinese variants, Japanese, Korean and
            // Thai. Any other value, including one with no name in the enum, falls to default and
            // returns false.
            switch (contentLanguage)
            {
                case ContentLanguage.Chinese_Simplified:
                case ContentLanguage.Chinese_Traditional:
                case ContentLanguage.Japanese:
                case ContentLanguage.Korean:
                case ContentLanguage.Thai:
                    return true;
                default:
                    return false;
            }
        }


        /// <summary>
        /// Returns false only for languages that are Asian but not Korean, that is
        /// Chinese_Simplified, Chinese_Traditional, Japanese and Thai. For example, Korean returns
        /// true at the first check. Japanese gets true from IsAsianLanguage, which is negated to
        /// false. French gets false from IsAsianLanguage and returns true.
        /// </summary>
        public static bool IsWhitespaceSeparated(ContentLanguage contentLanguage)
        {
            // Korean must be tested before the IsAsianLanguage call, because IsAsianLanguage
            // reports Korean as Asian and the negation below would otherwise return false for it.
            if (contentLanguage == ContentLanguage.Korean)
                return true;

            return !IsAsianLanguage(contentLanguage);
        }

        /// <summary>
        /// returns a unique string identifier of the language, IETF compliant
        /// </summary>
        /// <param name="contentLanguage"></param>
        /// <returns></returns>
        public static string GetLanguageTag(ContentLanguage contentLanguage)
        {
            string languageTag = null;

            // The key is checked first so that an unmapped language raises ArgumentException
            // instead of the KeyNotFoundException the indexer would throw. For example,
            // English_GBR yields "en-GB". The returned tag is never null: the null initial value
            // is either overwritten or the method throws.
            if (IETFLanguageCodes.ContainsKey(contentLanguage))
            {
                languageTag = IETFLanguageCodes[contentLanguage];
            }
            else
            {
                throw new ArgumentException("Invalid language sent. Language does not exist in ContentLanguage", "contentLanguage");
            }

            return languageTag;
        }

        /// <summary>
        /// Returns a unique string identifier of the language presentable to the user
        /// </summary>
        /// <param name="language"></param>
        /// <returns></returns>
        public static string GetFriendlyLanguageName(ContentLanguage language)
        {
            string FriendlyLanguageTag = null;

            // Uses the same check-then-index steps as GetLanguageTag but reads
            // FriendlyLanguageName. A language present in IETFLanguageCodes but missing here would
            // still get a tag from GetLanguageTag yet throw in this method.
            if (FriendlyLanguageName.ContainsKey(language))
            {
                FriendlyLanguageTag = FriendlyLanguageName[language];
            }
            else
            {
                throw new ArgumentException("Invalid language sent. Language does not exist in ContentLanguage", "contentLanguage");
            }

            return FriendlyLanguageTag;
        }
    }
}
