using System.Runtime.Serialization;
using Talmevel.Data.Public.Models;
using Talmevel.Shared.DescriptiveEnum;

namespace Talmevel.Data.Public.Models.RemoteRecorderAPI
{
    /// <summary>
    /// Describes live monitoring mode.
    /// </summary>
    public enum LiveMonitoringMode
    {
        /// <summary>
        /// Zero turns live monitoring off.
        /// </summary>
        Disabled = 0,
        /// <summary>
        /// Monitors the primary audio over WebRTC.
        /// </summary>
        WebRtcPrimaryAudio = 1
    }

    /// <summary>
    /// Describes audio histogram type.
    /// </summary>
    public enum RemoteRecorderAudioHistogramType
    {
        /// <summary>
        /// Description text is what the UI shows for each option.
        /// </summary>
        [EnumDescription("Automatic")]
        Automatic = 0,

        /// <summary>
        /// Always draws stereo histograms.
        /// </summary>
        [EnumDescription("Always stereo histograms")]
        AlwaysStereoHistograms = 1,

        /// <summary>
        /// Always draws mono histograms.
        /// </summary>
        [EnumDescription("Always mono histograms")]
        AlwaysMonoHistograms = 2,

        /// <summary>
        /// The recorder's histogram modes: the audio channels a device's histogram carries (one; two; one, unless
        /// the second channel turns out to differ from the first) and the two-track recording layouts.
        /// </summary>
        [EnumDescription("Mono")]
        Mono = 3,

        [EnumDescription("Stereo")]
        Stereo = 4,

        [EnumDescription("Duplicate mono")]
        DuplicateMono = 5,

        [EnumDescription("Stereo audio histogram")]
        StereoAudioHistogram = 6,

        [EnumDescription("System stereo, microphone mono")]
        SystemIsStereoAndMicIsMono = 7
    };

    /// <summary>
    /// Defines recorder thumbnail formats.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Talmevel.Data")]
    public enum DeviceThumbnailFormat
    {
        /// <summary>
        /// There is no thumbnail
        /// </summary>
        [EnumMember]
        None,

        /// <summary>
        /// audio histogram data
        /// </summary>
        [EnumMember]
        AudioHist,

        /// <summary>
        /// video jpeg data
        /// </summary>
        [EnumMember]
        VideoJpeg,

        /// <summary>
        /// audio histogram data for 2 channel 
        /// </summary>
        [EnumMember]
        AudioHist2Channel
    }
}
