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
	/// Runs ffprobe over a file and turns each compact "frame" output line into a FrameDescriptor.
	/// </summary>
	public class ShowFrames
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
		/// Initializes an instance of <see cref="ShowFrames"/> with an @<see cref="FfprobeUtil"/> object.
		/// </summary>
		/// <param name="ffprobeUtil">Utility to find the ffprobe exe.</param>
		public ShowFrames(FfprobeUtil ffprobeUtil)
		{
			ChkArg.IsNotNull(ffprobeUtil, nameof(ffprobeUtil));

			FfprobeUtil = ffprobeUtil;
			FfmpegConfig = ffprobeUtil.FfmpegConfig;

		}

		/// <summary>
		/// Initializes an instance of <see cref="ShowFrames"/> with an @<see cref="FfmpegConfig"/> object.
		/// </summary>
		/// <param name="ffmpegConfig">The configuration of the ffmpeg exe</param>
		public ShowFrames(FfmpegConfig ffmpegConfig)
		{
			// This constructor does not check its argument, unlike the FfprobeUtil one.
			FfmpegConfig = ffmpegConfig;
			FfprobeUtil = new FfprobeUtil(ffmpegConfig);
		}

		/// <summary>
		/// Parses a ffprobe showframes output into a list of <see cref="FrameDescriptor"/>.
		/// </summary>
		/// <param name="filename">The name of the file.</param>
		/// <returns>The list of frame descriptors parsed from ffprobe output.</returns>
		/// <exception cref="ChkArgException">Exception is thrown if the @<see cref="filename"/> is null or empty, or the file
		/// cannot be found.</exception>
		/// <exception cref="InvalidOperationException">If the FfprobeUtil doesn't have a valid execuatable, this error will be thrown.</exception>
		public List<FrameDescriptor> Execute(string filename)
		{
			ChkArg.IsNotNullOrWhiteSpace(filename, $"{nameof(filename)} must be provided");
			ChkArg.IsTrue(File.Exists(filename), $"{filename} could not be found as a valid file");

			var frameDescriptors = new List<FrameDescriptor>();

			FfprobeUtil.ExecuteShowFrames(filename, delegate (string line)
			{
				if (!string.IsNullOrEmpty(line))
				{
					// Each line is split into its section name and its key/value pairs; only
					// "frame" sections are kept and any other section is skipped.
					var (keyName, keyValues) = CompactParser.ParseCompactLine(line);

					if (keyName == "frame")
					{
						frameDescriptors.Add(CompactSerializer<FrameDescriptor>.Instance.Deserialize(keyValues));
					}
				}
			});

			// Frames are returned in the order ffprobe printed them; a file with no frames gives
			// an empty list.
			return frameDescriptors;
		}

		/// <summary>
		/// Reads the frames ffprobe reports for the selected stream and returns the first one, or
		/// null when none was printed. The file name is not checked here, unlike in Execute.
		/// </summary>
		public FrameDescriptor ExecuteFirstFrame(string filename, string streamSelect)
		{
			var output = new List<FrameDescriptor>();

			FfprobeUtil.ExecuteShowFirstFrame(filename, streamSelect, delegate (string line)
			{
				if (!string.IsNullOrEmpty(line))
				{
					var (keyName, keyValues) = CompactParser.ParseCompactLine(line);

					if (keyName == "frame")
					{
						output.Add(CompactSerializer<FrameDescriptor>.Instance.Deserialize(keyValues));
					}
				}
			});

			// Only the first frame is kept even when ffprobe prints more than one.
			return output.FirstOrDefault();
		}
	}
}
