/*
 * Describes the encode targets handed to the composition engine and the integer pixel geometry
 * used to lay out video. Several enums carry alias members that share another member's value, so a
 * name used elsewhere parses to the same number. EncodingTarget pairs an audio and a video target
 * under an id, and ContainerTarget lists its encodings by string id. VideoSize and VideoRect hold
 * public fields and compute fitting, scaling and grid tiles, and their parameterless constructors
 * let serializers build them.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using Talmevel.Numerics.Int2;
using Talmevel.Media.Layout;
using Talmevel.Media.Common.Encoding;
using Newtonsoft.Json;

namespace Talmevel.Media.Common.Data.Composition.V1
{
    /// <summary>
    /// Each level's value is its number times ten, e.g. L4_1 = 41. Because aliases share values,
    /// turning a value back into a name may give either name.
    /// </summary>
    public enum H264Level
    {
        Auto = 0,
        L3   = 30,
        L3_1 = 31,
        L3_2 = 32,
        L4   = 40,
        L4_1 = 41,
        L4_2 = 42,
        L5   = 50,
        L5_1 = 51,

        // The name the composition engine (027) uses.
        Level4_2 = L4_2,
    }

    /// <summary>
    /// Values are the H.264 profile_idc numbers. No member is 0, so an unset Profile field holds an
    /// unnamed value.
    /// </summary>
    public enum H264Profile
    {
        Baseline = 66,
        Main     = 77,
        High     = 100,
        High422  = 122
    }

    public enum VideoBitrateMode
    {
        Variable = 1,
        Constant = 2,

        // The names the composition engine (027) uses.
        Vbr = Variable,
        ConstantBitrate = Constant,
        ConstantBitRate = Constant,
    }

    public enum VideoCodec
    {
        None = 0,
        H264 = 1
    }

    /// <summary>
    /// The string converter makes Newtonsoft.Json write and read names such as AACLC instead of
    /// numbers, so renaming a member changes the JSON.
    /// </summary>
    [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
    public enum AudioCodec
    {
        None  = 0,
        AACLC = 1,
        Opus  = 2,
        PCM   = 3,
    }

    public enum VideoEntropyMode
    {
        Cavlc = 0,
        Cabac = 1
    }

    /// <summary>
    /// VeryLow and UltraFastPreview come after Highest in value, so comparing values numerically
    /// does not rank quality.
    /// </summary>
    public enum EncodingQuality
    {
        Unknown  = 0,
        Standard = 1,
        Highest  = 2,
        /// The fastest, lowest-quality encoder presets (placeholder videos and previews).
        VeryLow  = 3,
        UltraFastPreview = 4,

        // The name the composition engine (027) uses.
        Normal = Standard,
    }

    /// <summary>
    /// Values are sparse (2, 3, 11, then 13 to 20), so code must not assume a contiguous range.
    /// </summary>
    public enum MediaContainerType
    {
        None = 0,
        MP3  = 2,
        MP4  = 3,
        HLS  = 11,
        M4A  = 13,
        M4V  = 14,
        /// An MP4 holding both audio and video, and the other containers the engine can write.
        Mp4AV = 15,
        Matroska = 16,
        MpegTransportStream = 17,
        BluRay = 18,
        Flv = 19,
        Avchd = 20,

        // The names the composition engine (027) uses.
        Mp4 = MP4,
        M4a = M4A,
        M4v = M4V,
        HlsMpegTs = HLS,
    }

    public class VideoEncodingTarget
    {
       public int Bitrate; // bps 
       public VideoBitrateMode BitrateMode;
       public VideoCodec Codec;
       public VideoEntropyMode EntropyMode;
       public float Framerate; //fps
       public int GopDuration; // milliseconds
       public H264Level Level;
       public int MaxBitrate; // bps
       public H264Profile Profile;
       public EncodingQuality Quality;
       public VideoSize Size; 
       public bool UseBframes;

        // for serialization
        public VideoEncodingTarget()
        {
        }

        public VideoEncodingTarget(int bitrate, VideoBitrateMode bitrateMode, VideoCodec codec,  VideoEntropyMode entropyMode, float framerate, int gopDuration, H264Level level, int maxBitrate, H264Profile profile, EncodingQuality quality, VideoSize size, bool useBframes)
        {
           Bitrate = bitrate;
           BitrateMode = bitrateMode;
           Codec = codec;
           EntropyMode = entropyMode;
           Framerate = framerate;
           GopDuration = gopDuration;
           Level = level;
           MaxBitrate = maxBitrate;
           Profile = profile;
           Quality = quality;
           Size = size;
           UseBframes = useBframes;
        }

        public VideoEncodingTarget Clone()
        {
            // MemberwiseClone copies every field shallowly, which is enough for the value-typed
            // fields but would leave both objects sharing one VideoSize.
            var clone = (VideoEncodingTarget)MemberwiseClone();
            // The clone gets its own VideoSize so that editing one size does not change the other,
            // and a null size stays null. Any new reference-typed field would need the same step.
            clone.Size = clone.Size?.Clone();
            return clone;
        }
    }

    public class AudioEncodingTarget
    {
        public int Bitrate; // bps 
        public AudioCodec Codec;
        public int SamplesPerSecond; // sample rate

        // for serialization
        public AudioEncodingTarget()
        {
        }

        public AudioEncodingTarget(int bitrate, AudioCodec codec, int samplesPerSecond)
        {
            Bitrate = bitrate;
            Codec = codec;
            SamplesPerSecond = samplesPerSecond;
        }
    }

    public class ContainerTarget
    {
        public MediaContainerType ContainerType;

        /// <summary>
        /// XmlSerializer writes each id as an EncodingTargetId element inside Encodings instead of
        /// the default string element.
        /// </summary>
        [XmlArrayItem(ElementName = "EncodingTargetId")]
        public List<string> Encodings;
        public string Filename;
        public int HlsSegmentDuration;

        // for serialization
        public ContainerTarget()
        {
        }

        public ContainerTarget(MediaContainerType containerType, string filename, List<string> encodings, int hlsSegmentDuration)
        {
            ContainerType = containerType;
            Encodings = encodings;
            Filename = filename;
            HlsSegmentDuration = hlsSegmentDuration;
        }
    }

    public class EncodingTarget
    {
        public AudioEncodingTarget Audio;
        public string Id;
        public VideoEncodingTarget Video;

        // For serialization
        public EncodingTarget()
        {
        }

        public EncodingTarget(string id, AudioEncodingTarget audio, VideoEncodingTarget video)
        {
            Id = id;
            Audio = audio;
            Video = video;
        }
    }

    public class VideoSize
    {
        public int Height;
        public int Width;

        public VideoSize()
        {
        }

        public VideoSize(int width, int height)
        {
            Height = height;
            Width = width;
        }

        public Talmevel.Numerics.Long1.Fraction AspectRatio
        {
            // A new Fraction is built on every read as Width over Height, e.g. 1920x1080 gives
            // 1920/1080.
            get { return new Talmevel.Numerics.Long1.Fraction(Width, Height); }
        }

        /// <summary>
        /// Width comes from sqrt(maxPix) times aspectRatio and Height from sqrt(maxPix) divided by
        /// it, each rounded to nearest. If rounding up pushes the product past maxPix, both are
        /// truncated instead. Example: maxPix 15 with aspectRatio 1 gives 3.87, which rounds to 4x4
        /// = 16 &gt; 15, so the result is 3x3.
        /// </summary>
        public static VideoSize Create(uint maxPix, float aspectRatio)
        {
            var sqrMax = Math.Sqrt(maxPix);
            var maxheight = sqrMax * aspectRatio;
            var maxwidth = sqrMax / aspectRatio;
            var size = new VideoSize((int)(0.5 + maxheight), (int)(0.5 + maxwidth));
            if (size.Product() > maxPix)
            {
                size.Width = (int)maxheight;
                size.Height = (int)maxwidth;
            }
            return size;
        }

        public VideoSize Clone()
        {
            return new VideoSize(Width, Height);
        }

        /// <summary>
        /// Two nulls are equal, and one null against a non-null is unequal. Otherwise width and
        /// height must both match.
        /// </summary>
        public static bool CheckEqual(VideoSize a, VideoSize b)
        {
            var retVal = false;
            if (a == null && b == null)
            {
                retVal = true;
            }
            else if (a == null || b == null)
            {
                retVal = false;
            }
            else
            {
                retVal = (a.Height == b.Height) && (a.Width == b.Width);
            };
            return retVal;
        }

        //helper method
        public static VideoSize From(Talmevel.Numerics.Int2.Size size)
        {            
            if (size != null)
            {
                return new VideoSize(size.Width, size.Height);
            }
            return null;
        }        

        public long Product()
        {
            // Both factors are widened to Int64 before multiplying, so e.g. 50000x50000 = 2.5e9
            // does not overflow int.
            return (Int64)Height * (Int64)Width;
        }

        public VideoSize Scale(float factor)
        {
            // Each dimension is rounded half up for non-negative results, e.g. 1280x720 scaled by
            // 0.5 gives 640x360, and a width of 5 scaled by 0.3 gives 1.5 + 0.5, so 2.
            return new VideoSize((int)(0.5f + factor * Width), (int)(0.5f + factor * Height));
        }

        public VideoRect ScaleToFitScreen(VideoSize screenSize, Align align)
        {
            // A null screen size is rejected with a plain Exception, while a null align falls back
            // to centered placement.
            if (screenSize == null)
            {
                throw new Exception("The screen size cannot be null");
            }
            if (align == null)
            {
                align = Align.Center();
            }


            var scale1 = ((double)screenSize.Height) / ((double)Height);
            // The smaller of the height and width ratios is used so the whole size fits while
            // keeping its aspect ratio. Example: 1280x720 on 1920x1200 gives ratios 1.667 and 1.5,
            // so 1.5 and a 1920x1080 rect.
            var scale2 = Math.Min(((double)screenSize.Width) / ((double)Width), scale1);
            var rect = new VideoRect() { Height = (int)(0.5 + Height * scale2), Width = (int)(0.5 + Width * scale2) };

            var yRemainder = screenSize.Height - rect.Height;
            var xRemainder = screenSize.Width - rect.Width;
            // Right and Down take the whole remainder and Center takes half of it rounded down,
            // while Left and Up leave X or Y at 0. In the example above, Y becomes 120 / 2 = 60.
            if (align.Horizontal == HorizontalAlign.Right)
            {
                rect.X = xRemainder;
            }
            else if (align.Horizontal == HorizontalAlign.Center)
            {
                rect.X = xRemainder / 2;
            }

            if (align.Vertical == VerticalAlign.Down)
            {
                rect.Y = yRemainder;
            }
            else if (align.Vertical == VerticalAlign.Center)
            {
                rect.Y = yRemainder / 2;
            }
            return rect;
        }

        // returns the tile rectangle for a screen subdivided into a "numRows"-by-"numCols" grid (row-major order)
        public VideoRect TileRect(int tileIndex, int numRows, int numCols)
        {
            // Cell sizes are floored, and the leftover pixels are spread as a fractional gap per
            // cell only when there is more than one column or row. Example: width 1000 in 3
            // columns gives cells of 333 and a gap of 1/3, so a cell at X coordinate 2 starts at
            // (int)(2 * 333.33) = 666. Zero rows or columns throw DivideByZeroException.
            var cellHeight = Height / numRows;
            var cellWidth = Width / numCols;
            var cellHGap = (numCols > 1) ? (Width - cellWidth * numCols) / (float)numCols : 0;
            var cellVGap = (numRows > 1) ? (Height - cellHeight * numRows) / (float)numRows : 0;
            var cellCoord = Size.IndToSub(numRows, numCols, tileIndex);
            // both origin and extent are meant to be rounded down to integer pixel coordinates
            var x0 = (int)(cellCoord.X * (cellWidth + cellHGap));
            var y0 = (int)(cellCoord.Y * (cellHeight + cellVGap));
            return new VideoRect(x0, y0, cellWidth, cellHeight);
        }

        public Size ToNumericSize()
        {
            return new Size(Width,Height);
        }
    }

    public class VideoRect
    {
        public int Height;
        public int Width;
        public int X;
        public int Y;

        public VideoRect()
        {
        }

        public VideoRect(VideoSize size)
        {
            if (size != null)
            {
                Height = size.Height;
                Width = size.Width;
            }
        }

        public VideoRect(int x, int y, int width, int height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public bool CheckInScreen(VideoSize screenSize)
        {
            // Edges are inclusive, so a rect ending exactly at the screen width or height still
            // counts as inside. A null screenSize throws NullReferenceException.
            return ((X >= 0) && (Y >= 0) && (X + Width <= screenSize.Width) && (Y + Height <= screenSize.Height));
        }

        public static bool CheckEqual(VideoRect a, VideoRect b)
        {
            var retVal = false;
            if (a == null && b == null)
            {
                retVal = true;
            }
            else if (a == null || b == null)
            {
                retVal = false;
            }
            else
            {
                retVal = (a.Height == b.Height) && (a.Width == b.Width) && (a.X == b.X) && (a.Y == b.Y);
            };
            return retVal;
        }

        public VideoRect Clone()
        {
            return new VideoRect(X, Y, Width, Height);
        }

        public VideoSize Size()
        {
            return new VideoSize(Width, Height);
        }        
    }
}
