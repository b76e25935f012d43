using Talmevel.Common.Utilities;
using System;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using Talmevel.Common.Numerics.Ulong1;

namespace Talmevel.Media.Composition.Discovery
{
    /// <summary>
    /// Thrown when the parsing of a particular media discovery GStructure string fails. 
    /// </summary>
    public class StructParsingException : Exception
    {
        /// <summary>
        /// The message always names the unparsed text, using a placeholder when it is null, so a
        /// null input never throws while building the exception.
        /// </summary>
        public StructParsingException(string unparsed, Exception innerException = null) 
            : base("Failed to parse struct:  " + (unparsed ?? "?[null]"), innerException)
        {
        }

        /// <summary>
        /// When a sentence is given it leads the message and is set off from the rest by two
        /// spaces; a null sentence adds nothing.
        /// </summary>
        public StructParsingException(string unparsed, string sentence, Exception innerException = null)
        : base(sentence + (sentence == null ? "" : "  ") + "Failed to parse struct:  " + (unparsed ?? "?[null]"),
              innerException)
        {
            
        }

        /// <summary>
        /// The field name is quoted within the message, and a null name is shown by the same
        /// placeholder used for null text.
        /// </summary>
        public StructParsingException(string unparsed, string sentence, string fieldName, Exception innerException = null)
            : base(sentence + (sentence == null ? "" : "  ")
                            + "Failed to parse " + StringUtil.Enquote(fieldName ?? "?[null]") 
                            + " field of struct:  " + (unparsed ?? "?[null]"),
                  innerException)
        {

        }

    }


    #region Packaged Media Projects and Tag Lists

    /// <summary>
    /// Represents a TagList GStructure, which is used in GStreamer for recording information
    /// about streams (such as the language of an audio stream).
    /// </summary>
    [JsonConverter(typeof(TagListJsonConverter))]
    public class TagList : Struct
    {
        public static TagList FromGstreamerString(string unparsed)
        {
            // Parsing fills the new instance in place, so anything that fails in parsing goes out
            // of this method before a partly filled list can be returned.
            var tags = new TagList();
            ParseStructFromGstreamerString(unparsed, tags);
            return tags;
        }
    }

    public class TagListJsonConverter : JsonConverter<TagList>
    {
        public override TagList ReadJson(JsonReader reader, 
            Type objectType, TagList existingValue, bool 
            hasExistingValue, JsonSerializer serializer)
        {
            TagList tagList = null;
            // Null value can be return via passing in empty structure from ffmpeg
            if (reader.TokenType == JsonToken.String)
            {
                tagList = TagList.FromGstreamerString((string) reader.Value);
            }

            return tagList;
        }

        public override void WriteJson(JsonWriter writer, TagList value, JsonSerializer serializer)
        {
            // Tag lists can only be read from JSON; writing one always throws.
            throw new System.NotImplementedException();
        }
    }

    /// <summary>
    /// A table of contents for a media stream, as reported by media discovery.
    /// </summary>
    public class Toc
    {
        public List<TocEntry> Entries;
        public TocScope Scope;
        public TagList Tags;
    }

    /// <summary>
    /// A single entry of a table of contents, which may hold further entries.
    /// </summary>
    public class TocEntry
    {
        public List<TocEntry> Children;
        public TocEntryType EntryType;
        public TagList Tags;
        public long TimeStart;
        public long TimeStop;
        public string Uid;

        /// <summary>
        /// A negative entry type counts as an alternative and a positive one as a sequence; a zero
        /// type is neither.
        /// </summary>
        public bool IsAlternative => (int)EntryType < 0;

        public bool IsSequence => (int)EntryType > 0;
    }

    #endregion

    #region  Subtitle and Audio Stream Info

    /// <summary>
    /// Describes a subtitle stream based on the media discovery encoding.
    /// </summary>
    public class SubtitleStreamInfo : PackagedMediaInfo
    {
        public string Language;

        public override PackagedMediaInfoType Type => PackagedMediaInfoType.Subtitle;

        /// <summary>
        /// Two nulls count as equal, while one null and one non-null never do; the language is
        /// compared with ordinal, case-sensitive equality.
        /// </summary>
        public static bool CheckEqual(SubtitleStreamInfo a, SubtitleStreamInfo b)
        {
            bool result = false;
            if (a == null && b == null)
            {
                result = true;
            }
            else if (a != null && b != null)
            {
                result = CheckEqualCommon(a, b) && String.Equals(a.Language, b.Language);
            }
            return result;
        }
    }

    #endregion

    #region  Video Descriptions

    /// <summary>
    /// Describes a video stream based on the media discovery encoding.
    /// </summary>
    public class VideoInfo : PackagedMediaInfo, IPackagedAudioVisualInfo
    {
        /// <summary>
        /// Should probably be an estimate of what we'd get from bitrate per pixel, or from the container overheads and the audio bitrates.
        /// </summary>
        public uint Bitrate { get; set; }
        /// <summary>
        /// Should generally be 36 for Apple HLS.
        /// </summary>
        public uint Depth { get; set; }
        [JsonConverter(typeof(FractionJsonConverter))]
        public Fraction Framerate;
        public uint Height;
        public bool IsInterlaced;
        /// <summary>
        /// Should be approximately twice the bitrate to be safe against caching bandwidth estimates.
        /// </summary>
        public uint MaxBitrate { get; set; }

        /// <summary>
        /// Custom aspect ratio, which is expressed in displayed pixels.  Note that this takes interlacing into account.  If a pixel is, say, 1.25 times
        /// as wide as it should be but is also part of an interlaced field, then the "pixel aspect ratio" for this video might be either 5/4 or 5/8, 
        /// depending on whether we want to think of the pixel aspect ratio as applying to a single pixel or a dually interlaced pair.
        /// </summary>
        [JsonConverter(typeof(FractionJsonConverter))]
        public Fraction PixelAspectRatio;
        public uint Width;

        public override PackagedMediaInfoType Type => PackagedMediaInfoType.Video;

        /// <summary>
        /// Two nulls count as equal. Every listed field must match exactly, so two frame rates or
        /// aspect ratios count as equal only when their fraction values compare equal.
        /// </summary>
        public static bool CheckEqual(VideoInfo a, VideoInfo b)
        {
            bool result = false;

            if (a == null && b == null)
            {
                result = true;
            }
            else if (a != null && b != null)
            {
                result = CheckEqualCommon(a, b) && (a.Bitrate == b.Bitrate)
                         && (a.Depth == b.Depth) && (a.Framerate == b.Framerate)
                         && (a.Height == b.Height) && (a.IsInterlaced == b.IsInterlaced)
                         && (a.MaxBitrate == b.MaxBitrate) && (a.PixelAspectRatio == b.PixelAspectRatio)
                         && (a.Width == b.Width);
            }

            return result;
        }
    }
    #endregion
}
