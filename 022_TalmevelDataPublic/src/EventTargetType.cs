namespace Talmevel.Data.Public
{
    /// <summary>
    /// Target types of public events (EventTypeExtensions, CaptionFilter). Not the database enum
    /// Talmevel.Data.EventTargetType.
    /// </summary>
    public enum EventTargetType
    {
        Bookmark,
        SessionLabel,
        StreamLabel,
        Note,
        Slide,
        StreamCaption,
        WebVTTCaptionEntry,
        Comment,
        SpeechRecognition,
        OcrRecognition,
        OcrTableOfContents,
        CandidateOcrTableOfContents,
        DefaultThumbnail,
        AudioDescription,
        Caption,
        ExternalCaption,
    }
}
