/*
 * Byte-stored HLS layout variants 0 to 3, covering shared audio and fragmented MP4.
 */
namespace Talmevel.Media
{
    public enum HlsDetails : byte
    {
        InterleavedAudioAndVideo = 0,
        SharedAudio = 1,
        FragmentedMp4MixedAudio = 2,
        FragmentedMp4SharedAudio = 3,
    }
}
