/*
 * Defines the numeric identifiers for ISO base media file content: file brands, box types, media
 * handler types and VC-1 profile levels. Brand, box and handler values are four ASCII characters
 * packed big-endian into a uint, so they can be compared directly with a 32-bit type or brand read
 * big-endian from the file.
 */
using System.Collections.Concurrent;

namespace Talmevel.Iso.IsoFile
{
    public enum IsoFileBrand : uint
    {
        Isml = 0x69736D6C,
        Piff = 0x70696666,
        Iso2 = 0x69736f32,
        Quicktime = 0x71742020
    }
    public enum BoxType : uint
    {
        FileType = 0x66747970,
        Movie = 0x6D6F6F76,
        MovieHeader = 0x6D766864,
        MovieExtends = 0x6D766578,
        MovieFragment = 0x6D6F6F66,
        MovieFragmentHeader = 0x6D666864,
        TrackFragment = 0x74726166,
        TrackFragmentHeader = 0x74666864,
        TrackRun = 0x7472756e,
        TrackExtends = 0x74726578,
        /// <summary>
        /// DisposableSample has the same value as SampleDependencyType, so the two names are one
        /// enum value. A switch can hold a case for only one of them, and ToString may return
        /// either name.
        /// </summary>
        DisposableSample = 0x73647470,
        Track = 0x7472616B,
        TrackHeader = 0x746B6864,
        TrackReferenceContainer = 0x74726566,
        TrackMediaInfo = 0x6D646961,
        MediaHeader = 0x6D646864,
        MediaHandlerType = 0x68646C72,
        MediaInfoContainer = 0x6D696E66,
        VideoMediaHeader = 0x766D6864,
        SoundMediaHeader = 0x736D6864,
        NullMediaHeader = 0x6E6D6864,
        SampleTable = 0x7374626C,
        SampleEntry = 0x73747364,
        SampleDependencyType = 0x73647470,
        SampleToGroup = 0x73626770,
        SubSampleInformation = 0x73756273,
        MovieFragmentRandomAccess = 0x6D667261,
        TrackFragmentRandomAccess = 0x74667261,
        MovieFragmentRandomAccessOffset = 0x6D66726F,
        Uuid = 0x75756964,
        VC1SampleEntry = 0x76632D31,
        VC1Specific = 0x64766331,
        AVCSampleEntry = 0x61766331,
        AVCConfiguration = 0x61766343,
        WMASampleEntry = 0x776D6120,
        WaveFormatEx = 0x77666578,
        MP4AudioSampleEntry = 0x6D703461
    };

    public enum HandlerType : uint
    {
        Video = 0x76696465,
        Sound = 0x736F756E,
        Hint = 0x68696E74
    }
    
    /// <summary>
    /// Unlike the other enums here, these values are plain numbers, not packed character codes.
    /// </summary>
    public enum VC1Profile 
    {
        Simple = 0,
        Main = 4,
        Advanced = 12
    }
}
