namespace Talmevel.Shared.Media
{
    using System;

    /// <summary>
    /// Audio codec ids of media files: the media subtype GUIDs that carry a wave format tag
    /// ({tag}-0000-0010-8000-00AA00389B71).
    /// </summary>
    public static class AudioCodecTypes
    {
        public static readonly Guid RAW_AAC1 = new Guid("000000ff-0000-0010-8000-00aa00389b71"),
                                    MPEG_ADTS_AAC = new Guid("00001600-0000-0010-8000-00aa00389b71"),
                                    MPEG_RAW_AAC = new Guid("00001601-0000-0010-8000-00aa00389b71"),
                                    MPEG_HEAAC = new Guid("00001610-0000-0010-8000-00aa00389b71");
    }
}
