using System;
using Newtonsoft.Json;
using Talmevel.Common;
using Talmevel.Common.Numerics.Ulong1;

namespace Talmevel.Media.Ffmpeg.MediaDetector
{
	/// <summary>
	/// Supplemental video stream metdata
	/// </summary>
	public class VideoStreamTags
	{
		/// <summary>
		/// The rotation metadata of a video (found in Android video producers)
		/// </summary>
		[JsonProperty("rotate")]
		public int? RotationDegree;

		/// <summary>
		/// The creation time field found in video streams
		/// </summary>
		[JsonProperty("creation_time")]
		public DateTime? CreationTime;
	}
}
