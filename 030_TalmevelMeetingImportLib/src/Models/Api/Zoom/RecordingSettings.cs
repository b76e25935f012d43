/*
 * Zoom user recording settings as flags whose names match the snake_case JSON keys: local and
 * cloud recording, speaker and gallery view, the audio file, chat text, timestamps and the audio
 * transcript.
 */
namespace Talmevel.MeetingImport.Lib.Models.Api.Zoom
{
    public class RecordingSettings
    {
        public bool local_recording { get; set; }
        public bool cloud_recording { get; set; }
        public bool record_speaker_view { get; set; }
        public bool record_gallery_view { get; set; }
        public bool record_audio_file { get; set; }
        public bool save_chat_text { get; set; }
        public bool show_timestamp { get; set; }
        public bool recording_audio_transcript { get; set; }
    }
}
