using System.Collections.Generic;
using System.Linq;

namespace Talmevel.Media.Ffmpeg.MediaDetector
{
	/// <summary>
	/// A structure for storing media information. This consists of a container
	/// descriptor as well as zero or more stream descriptions. This structure
	/// makes it easy to access streams of a particular type. For example, ths
	/// <see cref="StreamDescriptors"/> property provides all the streams, but in the
	/// event that you only want the video stream, this can be accessed with the
	/// <see cref="VideoStreamDescriptors"/> property.
	/// </summary>
	public class MediaDescriptor
	{
		/// <summary>
		/// The container format
		/// </summary>
		public ContainerDescriptor ContainerDescriptor { get; }

		/// <summary>
		/// A list of all stream descriptions in the container format.
		/// </summary>
		public List<IStreamDescriptor> StreamDescriptors { get; }

		/// <summary>
		/// Initializes an instance of <see cref="MediaDescriptor"/> with
		/// a container descriptor and stream descriptors.
		/// </summary>
		/// <param name="containerDescriptor">A container format</param>
		/// <param name="streamDescriptors">A list of the streams in the container</param>
		public MediaDescriptor(ContainerDescriptor containerDescriptor, List<IStreamDescriptor> streamDescriptors)
		{
			// The list is stored as given, not copied, so later changes by the caller show through
			// StreamDescriptors and the Has and typed stream properties.
			this.ContainerDescriptor = containerDescriptor;
			// A null list here makes every Has property and typed stream property throw when read,
			// since each enumerates StreamDescriptors.
			StreamDescriptors = streamDescriptors;
		}

		/// <summary>
		/// True if any stream is video, false otherwise
		/// </summary>
		public bool HasVideo => StreamDescriptors.Where(sd => sd.IsVideo).Any();

		/// <summary>
		/// True if any stream is audio, false otherwise
		/// </summary>
		public bool HasAudio => StreamDescriptors.Where(sd => sd.IsAudio).Any();

		/// <summary>
		/// True if any stream is image, false otherwise
		/// </summary>
		public bool HasImage => StreamDescriptors.Where(sd => sd.IsImage).Any();

		/// <summary>
		/// All streams that are audio.
		/// </summary>
		public IEnumerable<AudioStreamDescriptor> AudioStreamDescriptors =>
			StreamDescriptors.Where(sd => sd.IsAudio).Cast<AudioStreamDescriptor>();

		/// <summary>
		/// All streams that are video.
		/// </summary>
		public IEnumerable<VideoStreamDescriptor> VideoStreamDescriptors =>
			StreamDescriptors.Where(sd => sd.IsVideo).Cast<VideoStreamDescriptor>();

		/// <summary>
		/// All streams that are image.
		/// </summary>
		public IEnumerable<ImageStreamDescriptor> ImageStreamDescriptors =>
			StreamDescriptors.Where(sd => sd.IsImage).Cast<ImageStreamDescriptor>();
	}
}
