/*
 * Event kinds numbered 0 to 11 in declaration order. Label is 0 and therefore the default value.
 */
namespace Talmevel.Data.Public.Models
{
    public enum EventType
    {
        Label = 0,
        SlideChange = 1,
        Note = 2,
        Bookmark = 3,
        Caption = 4,
        Comment = 5,
        SpeechRecognition = 6,
        OcrRecognition = 7,
        OcrTableOfContents = 8,
        CandidateOcrTableOfContents = 9,
        DefaultThumbnail = 10,
        AudioDescription = 11,
    }
}
