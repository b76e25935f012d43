namespace Talmevel.Common.Media
{
    /// <summary>
    /// Provides a way to request encoding settings to communicate to an Encoder implementation.
    /// (Created to ease transition of wm to IBitrateTable. The method on IBitratable previously was overloaded.)
    /// </summary>
    public interface IEncoderSettings
    {
        /// <summary>
        /// The multiple of bandwidth*bitrateUnit used to specify the max bitrate
        /// </summary>
        double MaxBitrateMultiple { get; }
    }
}
