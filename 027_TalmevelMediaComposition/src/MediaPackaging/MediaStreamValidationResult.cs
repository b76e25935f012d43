/*
 * Outcomes of validating a media stream, including conversion to audio only.
 */
namespace Talmevel.Media.Composition.MediaPackaging
{
    public enum MediaStreamValidationResult
    {
        Unknown,
        Invalid,
        Valid,
        ConvertToAudioOnly
    }
}
