namespace Talmevel.Data
{
    /// <summary>
    /// Defines the stream types as understood by the CMS.
    /// </summary>
    public enum StreamType
    {
        Null            = 0,
        Archival        = 1,
        Streaming       = 2,
        Virtual         = 3,
        Image           = 4,
        Primary         = 5,
        Video           = 6,
        Secondary       = 7,
        Chat            = 8,
        Attachment      = 9,
        SlideDeck       = 10,
        Distribute      = 11
    }
}
