/*
 * Lists the languages that content can be in. Each carries EnumDescription display text with the
 * native name followed by the English name in brackets. The enum is byte-backed, so every value
 * must stay within 0 to 255. Values are fixed and not contiguous: 7 and 12 name no language, and
 * later additions such as English_AUS (15) take the next free number instead of sitting beside the
 * other English entries.
 */
using Talmevel.Shared.DescriptiveEnum;

namespace Talmevel.Shared {
    /// <summary>
    /// Various languages that content can be in. This is a list of languages supported by
    /// caption,point, captioning (forced alignment) and transcription providers
    /// </summary>
    public enum ContentLanguage : byte {
        /// <summary>
        /// English_USA = 0 is the zero default, so an unset language reads as US English.
        /// </summary>
        [DescriptiveEnum.EnumDescription("English (United States)")]
        English_USA = 0,

        [DescriptiveEnum.EnumDescription("English (United Kingdom)")]
        English_GBR = 1,

        [DescriptiveEnum.EnumDescription("Español (México) [Spanish]")]
        Spanish_MEX = 2,

        [DescriptiveEnum.EnumDescription("Español (España) [Spanish]")]
        Spanish_ESP = 3,

        [DescriptiveEnum.EnumDescription("Deutsch [German]")]
        German = 4,

        [DescriptiveEnum.EnumDescription("Français [French]")]
        French = 5,

        [DescriptiveEnum.EnumDescription("Nederlands [Dutch]")]
        Dutch = 6,
        
        /// <summary>
        /// Numbered 8 because 7 is left unused. The two Chinese entries differ by script.
        /// </summary>
        [DescriptiveEnum.EnumDescription("简体中文 [Simplified Chinese]")]
        Chinese_Simplified = 8,  //Not yet supported on FA (forced alignment)

        [DescriptiveEnum.EnumDescription("繁體中文 [Traditional Chinese]")]
        Chinese_Traditional = 9, //Not yet supported on FA (forced alignment)

        [DescriptiveEnum.EnumDescription("한국어 [Korean]")]
        Korean = 10,

        [DescriptiveEnum.EnumDescription("日本語 [Japanese]")]
        Japanese = 11,

        [DescriptiveEnum.EnumDescription("Português [Portuguese]")]
        Portuguese = 13,

        [DescriptiveEnum.EnumDescription("Język polski [Polish]")]
        Polish = 14,

        [DescriptiveEnum.EnumDescription("English (Australia)")]
        English_AUS = 15,

        [DescriptiveEnum.EnumDescription("Dansk [Danish]")]
        Danish = 16,

        [DescriptiveEnum.EnumDescription("Suomi [Finnish] (DOES NOT SUPPORT ASR - Will be disabled)")]
        Finnish = 17,

        [DescriptiveEnum.EnumDescription("Magyar [Hungarian]")]
        Hungarian = 18,

        [DescriptiveEnum.EnumDescription("Norsk [Norwegian]")]
        Norwegian = 19,

        [DescriptiveEnum.EnumDescription("Svenska [Swedish]")]
        Swedish = 20
    }
}
