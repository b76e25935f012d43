using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Talmevel.Common;
using Talmevel.Common.Media;
using Talmevel.Media.Ffmpeg.Compact;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Talmevel.Media.Ffmpeg.MediaDetector
{
	/// <summary>
	/// Runs ffprobe over a file and turns each compact "packet" output line into a
	/// PacketDescriptor.
	/// </summary>
	public class ShowPackets
	{
		/// <summary>
		/// Backing property of the @<see cref="FfprobeUtil"/>.
		/// </summary>
		private FfprobeUtil FfprobeUtil { get; }

		/// <summary>
		/// Backing property of the @<see cref="FfmpegConfig"/>.
		/// </summary>
		public FfmpegConfig FfmpegConfig { get; }

		/// <summary>
		/// Initializes an instance of <see cref="ShowPackets"/> with an @<see cref="FfprobeUtil"/> object.
		/// </summary>
		/// <param name="ffprobeUtil">Utility to find the ffprobe exe.</param>
		public ShowPackets(FfprobeUtil ffprobeUtil)
		{
			ChkArg.IsNotNull(ffprobeUtil, nameof(ffprobeUtil));

			FfprobeUtil = ffprobeUtil;
			FfmpegConfig = ffprobeUtil.FfmpegConfig;
		}

		/// <summary>
		/// Initializes an instance of <see cref="ShowPackets"/> with an @<see cref="FfmpegConfig"/> object.
		/// </summary>
		/// <param name="ffmpegConfig">The configuration of the ffmpeg exe</param>
		public ShowPackets(FfmpegConfig ffmpegConfig)
		{
			// This constructor does not check its argument, unlike the FfprobeUtil one.
			FfmpegConfig = ffmpegConfig;
			FfprobeUtil = new FfprobeUtil(FfmpegConfig);
		}

		/// <summary>
		/// Parses a ffprobe showpackets output into a list of <see cref="PacketDescriptor"/>.
		/// </summary>
		/// <param name="filename">The name of the file.</param>
		/// <returns>The list of packet descriptors parsed from ffprobe output.</returns>
		/// <exception cref="ChkArgException">Exception is thrown if the @<see cref="filename"/> is null or empty, or the file
		/// cannot be found.</exception>
		/// <exception cref="InvalidOperationException">If the FfprobeUtil doesn't have a valid execuatable, this error will be thrown.</exception>
		public List<PacketDescriptor> Execute(string filename)
		{
			var packetDescriptors = new List<PacketDescriptor>();
			// The file must exist before ffprobe is started; a missing file throws here rather
			// than giving an empty list.
			ChkArg.IsNotNullOrWhiteSpace(filename, $"{nameof(filename)} must be provided");
			ChkArg.IsTrue(File.Exists(filename), $"{filename} could not be found as a valid file");

			FfprobeUtil.ExecuteShowPackets(filename, delegate (string line)
			{
				if (!string.IsNullOrEmpty(line))
				{
					// Each line is split into its section name and its key/value pairs; only
					// "packet" sections are kept and any other section is skipped.
					var (keyName, keyValues) = CompactParser.ParseCompactLine(line);

					if (keyName == "packet")
					{
						packetDescriptors.Add(CompactSerializer<PacketDescriptor>.Instance.Deserialize(keyValues));
					}
				}
			});

			// Packets are returned in ffprobe output order.
			return packetDescriptors;
		}
	}
}
