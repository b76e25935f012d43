using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Talmevel.Common;
using Talmevel.Common.Media;
using Talmevel.Numerics.Long1;
using Talmevel.Media.Ffmpeg.Compact;
using Talmevel.Numerics.Int2;

namespace Talmevel.Media.Ffmpeg.MediaDetector
{
	/// <summary>
	/// Stream descriptor that describes a video stream type. This class contains
	/// high-level information about video, along with a list of packets that
	/// belong to this stream.
	/// </summary>
	public class VideoStreamDescriptor : BaseStreamDescriptor
	{
		/// <summary>
		/// Default constructor.
		/// </summary>
		public VideoStreamDescriptor() : base(StreamDescriptorType.Video)
		{
		}

		/// <summary>
		/// The width of the image.
		/// </summary>
		[JsonProperty("width")]
		public int Width { get; set; }

		/// <summary>
		/// The height of the image.
		/// </summary>
		[JsonProperty("height")]
		public int Height { get; set; }

		/// <summary>
		/// The codec level as specified by the ffprobe output.
		/// </summary>
		[JsonProperty("level")]
		public string LevelStr { get; set; }

		/// <summary>
		/// The level of the codec
		/// </summary>
		public VideoCodecLevel CodecLevel
		{
			get
			{
				// A missing or unparsable level gives Unknown instead of throwing.
				if (CodecTypeParser.TryParseVideoLevel(LevelStr, out VideoCodecLevel level))
				{
					return level;
				}

				return VideoCodecLevel.Unknown;
			}
		}

		/// <summary>
		/// The profile of the codec
		/// </summary>
		public VideoCodecProfile CodecProfile => 
			CodecTypeParser.TryParseVideoProfile(ProfileStr, out var profile) ? profile : VideoCodecProfile.Unknown;

		/// <summary>
		/// The base framerate as a string
		/// </summary>
		[JsonProperty("r_frame_rate")]
		public string RealBaseFramerate { get; set; }

		/// <summary>
		/// The average frame rate (as a string)
		/// </summary>
		[JsonProperty("avg_frame_rate")]
		public string AverageFramerateStr { get; set; }

		/// <summary>
		/// The framerate of the video
		/// </summary>
		public double? Framerate => string.IsNullOrWhiteSpace(AverageFramerateStr) ? 
			null : (double?)Fraction.Parse(AverageFramerateStr).ToDouble();

		/// <summary>
		/// True if the video has B-Frames.
		/// </summary>
		[JsonProperty("has_b_frames")]
		public int? HasBFramesInt { get; set; }

		/// <summary>
		/// True if it is, false if not
		/// </summary>
		public bool HasBFrames => (HasBFramesInt ?? 0) != 0;

		/// <summary>
		/// Video Stream Metadata
		/// </summary>
		[JsonProperty("tags")]
		public VideoStreamTags Tags { get; set; }

		/// <summary>
		/// The video codec fourCC. Null if the codec name cannot be parsed.
		/// </summary>
		public uint? CodecFourCC
		{
			get
			{
				// The parse result is ignored; fourCC stays null when CodecName cannot be parsed.
				CodecParser.TryParseVideoCodecFourCC(CodecName, out uint? fourCC);
				return fourCC;
			}
		}

		/// <summary>
		/// The image size of the video descriptor
		/// </summary>
		public Size ImageSize => new Size(Width, Height);

		/// <summary>
		/// The sample aspect ratio
		/// </summary>
		[JsonProperty("sample_aspect_ratio")]
		[JsonConverter(typeof(ColonDelimitedFractionJsonConverter))]
		[CompactConverter(typeof(ColonDelimitedFractionCompactConverter))]
		public Fraction SampleAspectRatio { get; set; }
	}
}
