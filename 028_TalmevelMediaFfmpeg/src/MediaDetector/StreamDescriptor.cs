using Newtonsoft.Json;
using Talmevel.Common;
using Talmevel.Common.Numerics.Ulong1;
using Talmevel.Media.Ffmpeg.Compact;

namespace Talmevel.Media.Ffmpeg.MediaDetector
{
	/// <summary>
	/// Describes a Stream type that was not caught by the @<see cref="ImageStreamDescriptor"/> and
	/// @<see cref="VideoStreamDescriptor"/> categories.
	/// </summary>
	public class StreamDescriptor: BaseStreamDescriptor
	{
		/// <summary>
		/// Default constructor.
		/// </summary>
		public StreamDescriptor() : base(StreamDescriptorType.Undefined)
		{
		}
	}
}
