namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Values are implicit, so adding a member anywhere but the end renumbers later ones.
    /// </summary>
    public enum StreamContentType
    {
        /// <summary>
        /// Represents content captured from the audio stream of the camera.
        /// </summary>
        Audio,

        /// <summary>
        /// Represents content captured from the screen.
        /// </summary>
        Screen,

        /// <summary>
        /// Represents content captured from the slides.
        /// </summary>
        Slide,

        /// <summary>
        /// Represents content captured from the video stream of the camera.
        /// </summary>
        Camera
    }
}
