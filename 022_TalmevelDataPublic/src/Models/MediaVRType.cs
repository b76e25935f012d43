namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Describes the level of Virtual Reality enabled
    /// </summary>
    public enum MediaVRType
    {
        /// <summary>
        /// VR is not enabled
        /// </summary>
        None = 0,

        /// <summary>
        /// Full VR (360)
        /// </summary>
        Full = 1,

        /// <summary>
        /// Half VR (180)
        /// </summary>
        Half = 2
    }
}
