using System.Collections.Generic;
using Newtonsoft.Json;
using System;
using System.Linq;
using Talmevel.Common;

namespace Talmevel.Media.Ffmpeg.MediaDetector
{
	/// <summary>
	/// A descriptor of a packet, which serializes from the ffprobe show_packets output json object
	/// </summary>
	public class PacketDescriptor: BaseSampleDescriptor
	{
		/// <summary>
		/// Valid codec_type values: video,audio,subtitle,attachment,data
		/// </summary>
		[JsonProperty("codec_type")]
		public string CodecType { get; set; }

		/// <summary>
		/// True if this packet is a video packet, false otherwise.
		/// </summary>
		[JsonIgnore]
		public override bool IsVideo => CodecType.ToLowerInvariant().Trim().Equals("video", StringComparison.OrdinalIgnoreCase);

		/// <summary>
		/// True if this packet is an audio packet, false otherwise.
		/// </summary>
		[JsonIgnore]
		public override bool IsAudio => CodecType.ToLowerInvariant().Trim().Equals("audio", StringComparison.OrdinalIgnoreCase);

		/// <summary>
		/// The index of the stream associated with this packet
		/// </summary>
		[JsonProperty("stream_index")]
		public override int StreamIndex { get; set; }
		
		/// <summary>
		/// The flags of the packet. If this value has 'K' it is a key-frame.
		/// </summary>
		[JsonProperty("flags")]
		public string Flags { get; set; }

		/// <summary>
		/// True if the packet is a key frame, false otherwise.
		/// </summary>
		[JsonIgnore]
		public override bool IsKeyFrame => Flags.Contains('K');

		/// <summary>
		/// The presentation timestamp in terms of the codec's time base
		/// </summary>
		[JsonProperty("pts")]
		public override long PacketPts { get; set; }

		/// <summary>
		/// The presentation timestamp in seconds
		/// </summary>
		[JsonProperty("pts_time")]
		public override float PacketPtsSeconds { get; set; }

		/// <summary>
		/// The decompression timestamp in terms of the codec's time base
		/// </summary>
		[JsonProperty("dts")]
		public override long PacketDts { get; set; }

		/// <summary>
		/// The decompression timestamp in seconds
		/// </summary>
		[JsonProperty("dts_time")]
		public override float PacketDtsSeconds { get; set; }

		/// <summary>
		/// The duration of the packet in terms of the codec's time base
		/// </summary>
		[JsonProperty("duration")]
		public override long PacketDuration { get; set; }

		/// <summary>
		/// The duration of the packet in seconds
		/// </summary>
		[JsonProperty("duration_time")]
		public override float PacketDurationSeconds { get; set; }

		/// <summary>
		/// The offset of the start of the packet in the file
		/// </summary>
		[JsonProperty("pos")]
		public long PacketFileOffset { get; set; }

		/// <summary>
		/// The size of the packet
		/// </summary>
		[JsonProperty("size")]
		public override long PacketSizeInBytes { get; set; }
		
		/// <summary>
		/// True if the passed-in @<see cref="IEnumerable<ISampleDescriptor>"/> is a @<see cref="IEnumerable<PacketDescriptor>"/>, or false otherwise.
		/// </summary>
		/// <param name="sampleDescriptors">The list of sample descriptors</param>
		/// <returns>True if the list of @<see cref="sampleDescriptors"/> is a list of @<see cref="PacketDescriptor"/>, false otherwise.</returns>
		/// <exception cref="ChkArgException">Exception is thrown if the @<see cref="sampleDescriptors"/> is null.</exception>
		public static bool ArePacketDescriptors(IEnumerable<ISampleDescriptor> sampleDescriptors)
		{
			// A null sequence throws, while an empty one is allowed and returns false.
			ChkArg.IsNotNull(sampleDescriptors, nameof(sampleDescriptors));

			// Only the first element is checked, so a mixed sequence whose first item is a packet
			// still returns true; an empty sequence returns false.
			return sampleDescriptors.Any() && sampleDescriptors.First() is PacketDescriptor;
		}

		/// <summary>
		/// Finds all <see cref="PacketDescriptor"/> objects that are video packets.
		/// </summary>
		/// <param name="packetDescriptor">List of all packets.</param>
		/// <returns>A list of <see cref="PacketDescriptor"/> objects where IsVideo is true.</returns>
		public static IEnumerable<PacketDescriptor> AllVideoDescriptors(IEnumerable<PacketDescriptor> packetDescriptor)
		{
			// Null input yields an empty sequence rather than an exception, unlike the size
			// helpers below.
			if (packetDescriptor == null)
			{
				return Enumerable.Empty<PacketDescriptor>();
			}

			// The filter is lazy, so IsVideo runs on each enumeration, and a packet with a null
			// CodecType throws at that point rather than here.
			return packetDescriptor.Where(m => m.IsVideo);
		}

		/// <summary>
		/// Finds all <see cref="PacketDescriptor"/> objects that are audio packets.
		/// </summary>
		/// <param name="packetDescriptor">List of all packets.</param>
		/// <returns>A list of <see cref="PacketDescriptor"/> objects where IsAudio is true.</returns>
		public static IEnumerable<PacketDescriptor> AllAudioDescriptors(IEnumerable<PacketDescriptor> packetDescriptor)
		{
			if (packetDescriptor == null)
			{
				return Enumerable.Empty<PacketDescriptor>();
			}

			// The filter is lazy, so IsAudio runs on each enumeration, and a packet with a null
			// CodecType throws at that point rather than here.
			return packetDescriptor.Where(m => m.IsAudio);
		}

		/// <summary>
		/// Finds the total size in bytes of a list of packet descriptors.
		/// </summary>
		/// <param name="packetDescriptors">A list of packet descriptors.</param>
		/// <returns>The size of the serialized packets based on the metadata.</returns>
		/// <exception cref="ChkArgException">Exception is thrown if the @<see cref="packetDescriptors"/> is null or empty.</exception>
		public static long GetSizeInBytes(IEnumerable<PacketDescriptor> packetDescriptors)
		{
			// An empty sequence is rejected, so a total of zero only comes from packets that all
			// report a size of zero.
			ChkArg.IsNotNullOrEmpty(packetDescriptors, nameof(packetDescriptors));
			// The sum is checked long arithmetic, so a total above long.MaxValue throws
			// OverflowException instead of wrapping.
			return packetDescriptors.Sum(pd => pd.PacketSizeInBytes);
		}

		/// <summary>
		/// Finds the total size in bits of a list of packet descriptors.
		/// </summary>
		/// <param name="packetDescriptors">A list of packet descriptors.</param>
		/// <returns>The size of the serialized packets based on the metadata.</returns>
		/// <exception cref="ChkArgException">Exception is thrown if the @<see cref="packetDescriptors"/> is null or empty.</exception>
		public static long GetSizeInBits(IEnumerable<PacketDescriptor> packetDescriptors)
		{
			// The byte total is multiplied by eight, e.g. 1500 bytes gives 12000 bits; this
			// product is not checked and can wrap for totals above long.MaxValue / 8.
			return GetSizeInBytes(packetDescriptors) * 8;
		}
	}
}
