using System.Runtime;
using Talmevel.Shared.DescriptiveEnum;

namespace Talmevel.Shared
{
    /// <summary>
    /// Mirror of LanguageID as defined in the TalmevelUtils module.
    /// </summary>
    public enum ContentLanguage : byte 
    {
        /// <summary>
        /// Stored as a byte, so at most 256 languages fit. The numbers mirror LanguageID in
        /// TalmevelUtils, so both must change together; append new languages after 21. English_AUS
        /// at 15 shows that variants are appended rather than grouped with related languages, and
        /// grouping them would renumber stored values. English_USA is 0, so a default value means
        /// US English.
        /// </summary>
        [EnumDescription("English (United States)")]
        English_USA = 0,  
        
        [EnumDescription("English (United Kingdom)")]
        English_GBR = 1,
        
        [EnumDescription("Español (México) [Spanish]")]
        Spanish_MEX = 2,
        
        [EnumDescription("Español (España) [Spanish]")]
        Spanish_ESP = 3,
        
        [EnumDescription("Deutsch [German]")]
        German      = 4,
        
        [EnumDescription("Français [French]")]
        French = 5,
        
        [EnumDescription("Nederlands [Dutch]")]
        Dutch = 6,
        
        [EnumDescription("ไทย [Thai]")]
        Thai = 7,
        
        [EnumDescription("简体中文 [Simplified Chinese]")]
        Chinese_Simplified = 8,
        
        [EnumDescription("繁體中文 [Traditional Chinese]")]
        Chinese_Traditional = 9,

        [EnumDescription("한국어 [Korean]")]
        Korean = 10,

        [EnumDescription("日本語 [Japanese]")]
        Japanese = 11,
        
        [EnumDescription("Русский [Russian]")]
        Russian = 12,
        
        [EnumDescription("Português [Portuguese]")]
        Portuguese = 13,
        
        [EnumDescription("Język polski [Polish]")]
        Polish = 14,
        
        [EnumDescription("English (Australia)")]
        English_AUS = 15,

        [EnumDescription("Dansk [Danish]")]
        Danish = 16,

        [EnumDescription("Suomi [Finnish]")]
        Finnish = 17,

        [EnumDescription("Magyar [Hungarian]")]
        Hungarian = 18,

        [EnumDescription("Norsk [Norwegian]")]
        Norwegian = 19,

        [EnumDescription("Svenska [Swedish]")]
        Swedish = 20,

        [EnumDescription("Italiano [Italian]")]
        Italian = 21
    }
}
