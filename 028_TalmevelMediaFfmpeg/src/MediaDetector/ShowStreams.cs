using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Talmevel.Common;
using Talmevel.Common.Media;
using Talmevel.Common.Numerics.Ulong1;
using Talmevel.Numerics.Int2;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Talmevel.Media.Ffmpeg.MediaDetector
{
	/// <summary>
	/// An object that can run ffprobe -show streams and return the output.
	/// </summary>
	public class ShowStreams
	{
		/// <summary>
		/// The backing field for the <see cref="FfprobeUtil"/>
		/// </summary>
		private FfprobeUtil FfprobeUtil { get; }

		/// <summary>
		/// The config object containing the information about the FFMpeg install.
		/// </summary>
		public FfmpegConfig FfmpegConfig { get; }

		/// <summary>
		/// List of all json refrences to image file codecs
		/// </summary>
		private static Lazy<HashSet<string>> ImageCodecNames { get; } =
			new Lazy<HashSet<string>>(() => new HashSet<string> { "png" });

		/// <summary>
		/// Constructor for <see cref="ShowStreams"/>
		/// </summary>
		/// <param name="ffprobeUtil">The FFPROBE utility agent.</param>
		public ShowStreams(FfprobeUtil ffprobeUtil)
		{
			ChkArg.IsNotNull(ffprobeUtil, nameof(ffprobeUtil));

			FfprobeUtil = ffprobeUtil;
			FfmpegConfig = ffprobeUtil.FfmpegConfig;
		}

		/// <summary>
		/// Constructor for <see cref="ShowStreams"/>
		/// </summary>
		/// <param name="ffmpegConfig">The FFMPEG configuration.  This will locate both the FFMPEG and FFPROBE utilties.</param>
		public ShowStreams(FfmpegConfig ffmpegConfig)
		{
			FfmpegConfig = ffmpegConfig;
			FfprobeUtil = new FfprobeUtil(ffmpegConfig);
		}

		/// <summary>
		/// Executes ffprobe -show_streams on the provided media file, and parses the
		/// output to create a @<see cref="MediaDescriptor"/>.
		/// </summary>
		/// <param name="filename">The name of the file.</param>
		/// <param name="token">The cancellation token for the execution.</param>
		/// <returns>The parsed media descriptor of the file.</returns>
		/// <exception cref="ChkArgException">Exception is thrown if the @<see cref="filename"/> is null or empty, or the file
		/// cannot be found.</exception>
		/// <exception cref="InvalidOperationException">If the FfprobeUtil doesn't have a valid execuatable, this error will be thrown.</exception>
		public MediaDescriptor Execute(string filename, CancellationToken token = default)
		{
			return Execute(filename, null, token);
		}

		/// <summary>
		/// Executes ffprobe -show_streams on the provided media file, and parses the
		/// output to create a @<see cref="MediaDescriptor"/>.
		/// </summary>
		/// <param name="filename">The name of the file.</param>
		/// <param name="showFramesDriver">Optional driver used to read the first frame of each audio and video stream.</param>
		/// <param name="token">The cancellation token for the execution.</param>
		/// <returns>The parsed media descriptor of the file.</returns>
		/// <exception cref="ChkArgException">Exception is thrown if the @<see cref="filename"/> is null or empty, or the file
		/// cannot be found.</exception>
		/// <exception cref="InvalidOperationException">If the FfprobeUtil doesn't have a valid execuatable, this error will be thrown.</exception>
		public MediaDescriptor Execute(string filename, ShowFrames showFramesDriver, CancellationToken token)
		{
			List<IStreamDescriptor> streamDescriptors = new List<IStreamDescriptor>();
			ContainerDescriptor containerDescriptor = null;
			JObject json = null;

			string output = FfprobeUtil.ExecuteShowStreams(filename, token);

			// Blank output leaves json null, which yields an empty stream list and a null
			// container descriptor rather than an exception.
			if (!string.IsNullOrWhiteSpace(output))
			{
				json = JObject.Parse(output);

				// NumStreams is evaluated again on each pass, and gives zero when the "streams"
				// key is missing.
				for (var streamIndex = 0; streamIndex < NumStreams(json); streamIndex++)
				{
					streamDescriptors.Add(GetStreamDescriptor(streamIndex, json));
				}
			}

			containerDescriptor = GetContainerDescriptor(json);

			if (showFramesDriver != null)
			{
				foreach (var streamDescriptor in streamDescriptors.Where(x => x.IsAudio || x.IsVideo))
				{
					// This starts one extra ffprobe run per audio or video stream, selected by the
					// stream's Index; image streams and other streams keep FirstFrame unset.
					streamDescriptor.FirstFrame = showFramesDriver.ExecuteFirstFrame(filename, streamDescriptor.Index.ToString());
				}
			}

			return new MediaDescriptor(containerDescriptor, streamDescriptors);
		}

		private bool IsAudio(int streamIdx, JObject showStreamsJson)
		{
			return showStreamsJson["streams"][streamIdx]["codec_type"].ToObject<string>().ToLower() == "audio";
		}

		private bool IsImage(int streamIdx, JObject showStreamsJson)
		{
			bool isImage = false;
			JToken obj = showStreamsJson["streams"][streamIdx];

			if (obj["codec_type"].ToObject<string>().ToLower() == "video")
			{
				JToken durationTs = obj["duration_ts"];
				JToken codecName = obj["codec_name"];
				JToken dispositionToken = obj["disposition"];

				// An attached picture, such as cover art, counts as an image even though ffprobe
				// reports its codec_type as video.
				if (dispositionToken != null && dispositionToken["attached_pic"] != null && dispositionToken["attached_pic"].ToObject<int>() == 1)
				{
					isImage = true;
				}
				else if (codecName != null && ImageCodecNames.Value.Contains(codecName.ToObject<string>()))
				{
					isImage = true;
				}
				else if (durationTs != null)
				{
					// With a duration_ts present, only a stream exactly one tick long counts as an
					// image, e.g. 1 is an image and 1200 is not.
					isImage = obj["duration_ts"].ToObject<long>() == 1;
				}
				else if (obj["avg_frame_rate"] == null)
				{
					// A video stream with neither duration_ts nor avg_frame_rate is treated as a
					// still image.
					isImage = true;
				}
				else
				{
					isImage = false;
				}
			}

			return isImage;
		}

		private bool IsVideo(int streamIdx, JObject showStreamsJson)
		{
			var isVideo = false;
			JToken stream = showStreamsJson["streams"][streamIdx];
			isVideo = stream["codec_type"].ToObject<string>().ToLower() == "video";

			if (isVideo)
			{
				if (stream["duration_ts"] != null)
				{
					// Longer than one tick counts as video, matching the exactly-one-tick rule in
					// IsImage.
					isVideo = stream["duration_ts"].ToObject<long>() > 1;
				}
				else if (stream["avg_frame_rate"] != null)
				{
					isVideo = true;
				}
			}

			return isVideo;
		}

		private int NumStreams(JObject showStreamsJson)
		{
			int numStreams = 0;
			JToken streams = showStreamsJson["streams"];

			if (streams != null)
			{
				numStreams = streams.Count();
			}

			return numStreams;
		}

		/// <summary>
		/// Returns the container descriptor from the ffprobe parsed format.
		/// </summary>
		/// <returns>The container descriptor, or null if there is none.</returns>
		private ContainerDescriptor GetContainerDescriptor(JObject showStreamsJson)
		{
			ContainerDescriptor containerDescriptor = null;
			JToken token;

			// The "format" key is matched ignoring case, and a null json gives a null container
			// descriptor.
			if (showStreamsJson != null && showStreamsJson.TryGetValue("format", StringComparison.InvariantCultureIgnoreCase, out token))
			{
				containerDescriptor = token.ToObject<ContainerDescriptor>();
			}

			return containerDescriptor;
		}

		/// <summary>
		/// Creates a descriptor from a json 'streams' token.
		/// </summary>
		/// <param name="streamIndex">The stream index in the JSON</param>
		/// <param name="showStreamsJson">The parsed ffprobe -show_streams value.</param>
		/// <returns>A descriptor of the stream given.</returns>
		private IStreamDescriptor GetStreamDescriptor(int streamIndex, JObject showStreamsJson)
		{
			// Order matters: IsVideo does not look at attached_pic or codec_name, so the image
			// check must come first or cover art and png streams would be typed as video.
			if (IsImage(streamIndex, showStreamsJson))
			{
				return showStreamsJson["streams"][streamIndex].ToObject<ImageStreamDescriptor>();
			}
			else if (IsVideo(streamIndex, showStreamsJson))
			{
				return showStreamsJson["streams"][streamIndex].ToObject<VideoStreamDescriptor>();
			}
			else if (IsAudio(streamIndex, showStreamsJson))
			{
				return showStreamsJson["streams"][streamIndex].ToObject<AudioStreamDescriptor>();
			}

			// Streams that are none of image, video or audio, such as subtitles or data, fall back
			// to the generic descriptor.
			return showStreamsJson["streams"][streamIndex].ToObject<StreamDescriptor>();
		}
	}
}
