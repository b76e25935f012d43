/*
 * Adds bitrate, maximum bitrate and depth to packaged media information.
 */
namespace Talmevel.Media.Composition.Discovery
{
	public interface IPackagedAudioVisualInfo : IPackagedMediaInfo
	{
		uint Bitrate { get; set; }
		uint Depth { get; set; }
		uint MaxBitrate { get; set; }
	}
}
