/*
 * Declares combinable encoding options: each named value is a distinct power of two, so options
 * join with bitwise OR and None sets nothing.
 */
using System;

namespace Talmevel.Media
{
    [Flags]
    public enum EncodeFlags
    {
        None = 0,
        LiveEncoding = 1,
        DVInput = 2,
        UseSecondaryVideo = 4,
        RenderUnconnectedAudioPinsToNull = 8,
        RenderUnconnectedVideoPinsToNull = 16,
        UseSlidesAndSecondariesInTileMode = 32,
        PrimaryStream = 64,
        UnisonTask = 128,
        UseSingleFileSource = 256,
        NoBuffering = 512,
        UseH264AacForSmoothStreaming = 1024,
        RemuxOnly = 2048
    };

}
