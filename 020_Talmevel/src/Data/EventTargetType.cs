using Talmevel.Shared.DescriptiveEnum;

namespace Talmevel.Data
{
    /// <summary>
    /// The types of things that can be targeted by an event in EventsCommon
    /// </summary>
    public enum EventTargetType
    {
        Null                  = 0,
        PowerPoint            = 1,
        ObjectVideo           = 2,
        VirtualVideo          = 3,
        Notes                 = 4,
        TagSet                = 5,
        Transcript            = 6,
        PDF                   = 7,
        MachineTranscript     = 8,
        VideoThumbnail        = 9,
        Primary               = 10,
        UserCreatedTranscript = 11,
        Comments              = 12,
        Bookmarks             = 13,
        /// <summary>
        /// Questions stays defined so that stored value 14 still parses, but new code gets a
        /// compiler warning if it uses it.
        /// </summary>
        [System.Obsolete]
        Questions             = 14,
        OcrOutput             = 15,
        SmartOcrToc           = 16,
        CandidateSmartOcrToc  = 17,
        DeliveryThumbnail     = 18,
        AudioDescription      = 19,
        Chat                  = 20,
        Comment               = 21,
        SlideImage            = 22,
        TeletypeText          = 23,
        Annotation            = 24,
        Thumbnail             = 25,
        Asr                   = 26,
        ClosedCaption         = 27,
        MachineCaptionVtt     = 28,
        ASRCaption            = 29,
        CommentEvent          = 30,
        Session               = 31,
        Encoder               = 32,
        Slide                 = 33,
        Chapter               = 34,
        SearchKeyphrase       = 35,
        AsrWebVtt             = 36,
        SpeakerNotesJson      = 37,
        Vtt                   = 38,
        AudioDescriptionSpeechSynthesis = 39,
        Unknown               = 40,

        /// <summary>
        /// The media packager's thumbnail targets (027): thumbnails of the primary video at a fixed interval, and at the
        /// events of the primary stream, of a secondary stream, of the secondary timeline and of a secondary playlist.
        /// </summary>
        PrimaryVideoFile = 41,
        PrimaryStreamEvents = 42,
        SecondaryStreamEvents = 43,
        SecondaryTimelineEvents = 44,
        SecondaryPlaylistEvents = 45,
    }
}
