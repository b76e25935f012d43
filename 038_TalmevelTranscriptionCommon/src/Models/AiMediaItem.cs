namespace Talmevel.Transcription.Common.Models
{
	// Sample item, all fields present: {"media": "blah.mp4", "status": "Completed", "status_description":"blah blah"}
	internal class AiMediaItem
	{
        /// <summary>
        /// Each field can be absent from a reply and left null.
        /// </summary>
        public string media;
        public string status;
        public string status_description;
    }
}
