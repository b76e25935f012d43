namespace Talmevel.Recorder
{
    using Talmevel.Shared.DescriptiveEnum;

    /// <summary>
    /// The enumeration of possible recording qualities.  The string descriptions are used to save the values to the config file, so they should not be changed.
    /// </summary>
    public enum RecordingQuality
    {
        /// <summary>
        /// No quality chosen yet (the recorder's quality chooser clears to it before applying a choice).
        /// </summary>
        NotSet = -1,

        /// <summary>
        /// The lowest quality of recording.
        /// </summary>
        [EnumDescription(Description = "Basic quality (240p)")]
        Basic, // NOTE:  DO NOT CHANGE!

        /// <summary>
        /// A quality lower than the maximum, but above the basic quality.
        /// </summary>
        [EnumDescription(Description = "Standard quality (576p)")]
        Standard, // NOTE:  DO NOT CHANGE!

        /// <summary>
        /// A quality higher than the standard quality.
        /// </summary>
        [EnumDescription(Description = "High quality (720p)")]
        High, // NOTE:  DO NOT CHANGE!

        /// <summary>
        /// The highest quality of recording.
        /// </summary>
        [EnumDescription(Description = "Ultra high quality (1080p)")]
        Ultra, // NOTE:  DO NOT CHANGE!
    }
}
