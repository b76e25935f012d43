using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Talmevel.Media
{
    /// <summary>
    /// MaxValue counts the real kinds, so new kinds must go before it or anything sized or bounded
    /// by MaxValue falls short.
    /// </summary>
    public enum SampleTrackerType : int
    {
        AudioSource = 0,  
        SystemAudioSource, 
        VideoSource,
        AudioFileOutput,
        VideoFileOutput,
        AudioBroadcast,
        VideoBroadcast,
        MaxValue,

        // The names the recorder (041's Recordable, 008's CurrentRecording) gives the same seven trackers
        PrimaryAudio = AudioSource,
        Audio = AudioSource,
        SecondaryAudio = SystemAudioSource,
        PrimaryVideo = VideoSource,
        Video = VideoSource,
        PrimaryAudioRecord = AudioFileOutput,
        RecordingWriteAudio = AudioFileOutput,
        SecondaryVideoRecord = VideoFileOutput,
        RecordingWriteVideo = VideoFileOutput,
        PrimaryAudioBroadcast = AudioBroadcast,
        BroadcastAudio = AudioBroadcast,
        SecondaryVideoBroadcast = VideoBroadcast,
        BroadcastVideo = VideoBroadcast
    }    

    /// <summary>
    /// Values are implicit from zero in declaration order, so new kinds go at the end to keep
    /// existing numbers stable for code that stores or passes them.
    /// </summary>
    public enum RendererType : int
    {
        Undefined = 0, 
        VideoPreview, 
        D3DVideoPreview, 
        Null, 
        MP4, 
        MP3, 
        WMV, 
        HLS,
        Histogram,
        ImageGrabber,
        AVI,
        WAV,
        Raw
    };

    public enum MP4SinkType : int
    {
        /// <summary>
        /// Encode to local file
        /// </summary>
        SingleMP4 = 0,
        /// <summary>
        /// Send to broadcast server and so on encode to local file
        /// </summary>
        MultipleMP4,
        /// <summary>
        /// Deliver raw samples to a managed class
        /// Caller class must implement IHLSSinkCallbackManaged to receive samples       
        /// </summary>
        MultipleRawSamples,
        /// <summary>
        /// Listed after MultipleRawSamples, so it also gets an implicit value; reordering members
        /// changes the numbers.
        /// </summary>
        MultipleRawSamplesWithLocalviewMP4,
        Null,
        // The sink kinds 041's Recordable chooses from its settings
        Standard,
        Debugging,
        Experimental,
    };

    /// <summary>
    /// Specifies what we did when encoding
    /// </summary>
    public enum MP4VideoEncodeMode : int
    {
        /// <summary>
        /// Indicates we did not do anything (e.g. if not all streams are being uploaded)
        /// </summary>
        NotSpecified = 0,
        /// <summary>
        /// Indicates that we simply remuxed the video without re-encoding
        /// </summary>
        Remux,
        /// <summary>
        /// Indicates we used Elecard to encode the video \w CBR
        /// </summary>
        H264ElecardCBR,
        /// <summary>
        /// Indicates we used Elecard to encode the video \w VBR
        /// </summary>
        H264ElecardVBR,
        /// <summary>
        /// Encode for quality (the mode 041's Recordable asks for)
        /// </summary>
        Quality
    };

    /// <summary>
    /// MAX_VALUE counts the preview kinds; add new kinds before it.
    /// </summary>
    public enum VideoPreviewTypeCLR
	{
		EVR,
		D3DEVR,
		VMR7,
		MAX_VALUE
	};

    /// <summary>
    /// Bool results and arguments are marshalled as one byte (U1), so the native side must use a
    /// one-byte boolean, not a four-byte BOOL.
    /// </summary>
    public interface IDeviceSettings
    {
        /// <summary>
        /// To be implemented by the caller C# class.
        /// </summary>
        /// <returns>true if device's property page is supported.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool IsDeviceSettingsDialogSupported();

        /// <summary>
        /// To be implemented by the caller C# class.
        /// </summary>
        /// <returns>HR of showing device setting dialog.</returns>
        int ShowDeviceSettingsDialog(IntPtr f_hRootWnd, IntPtr f_hPreviewWnd, [MarshalAs(UnmanagedType.U1)] bool f_fDisablePreviewBeforeShowingSettings);
    }

    /// <summary>
    /// Start, DeliverSegment and Stop all carry the stream ID, so one implementation can receive
    /// several streams at once and must keep their state apart.
    /// </summary>
    public interface IHLSSinkCallbackManaged
    {
        /// <summary>
        /// This implements start callback when HLS is used
        /// </summary>
        /// <param name="f_iHlsStreamId">Stream ID</param>
        /// <param name="f_iVideoBitrate">Bit rate of the video. If -1, audio only broadcast.</param>
        /// <param name="f_iVideoWidth">width of the video image</param>
        /// <param name="f_iVideoHeight">height of the video image</param>
        int Start(int f_iHlsStreamId, int f_iVideoBitrate, int f_iVideoWidth, int f_iVideoHeight,
                    byte f_bH264Profile, byte f_bH264Level, int f_iAudioBitrate);

        /// <summary>
        /// Receives a block of raw sample for demuxing to MP4 stream
        /// </summary>
        /// <param name="f_iHlsStreamId">Stream ID</param>
        /// <param name="f_rtStart">start time</param>
        /// <param name="f_rtDuration">duration</param>
        /// <param name="f_pbRawSamplesBlock">raw samples in a buffer</param>
        /// <param name="f_cbBlock">size of the buffer</param>
        int DeliverSegment(int f_iHlsStreamId, long f_rtStart, long f_rtDuration,
            IntPtr f_pbRawSamplesBlock, int f_cbBlock);

        /// <summary>
        /// Implements Stop callback of HLS sink writer
        /// </summary>
        /// <param name="f_iHlsStreamId"></param>
        int Stop(int f_iHlsStreamId);

        /// <summary>
        /// This function should be called when recording done. It would finalize all segments and generate all filenames used to create the segmented files.
        /// </summary>
        /// <returns>collection of filenames that have benn created to store the segments</returns>
        List<string> FinalizeAndGenerateOutputFileList();
    }

    /// <summary>
    /// The pointer parameter needs an unsafe context; the block is only valid for the duration of
    /// the call, so copy any bytes that must outlive it.
    /// </summary>
    internal unsafe delegate int DeliverSegmentDelegate(int f_iHlsStreamId, long f_rtStart, long f_rtDuration, byte* f_pbRawSamplesBlock, int f_cbBlock);
    /// <summary>
    /// Parameter order and types must match IHLSSinkCallbackManaged.Start.
    /// </summary>
    internal delegate int HLSStartDelegate(int f_iHlsStreamId, int f_iVideoBitrate, int f_iVideoWidth,
        int f_iVideoHeight, byte f_bH264Profile, byte f_bH264Level, int f_iAudioBitrate);
    internal delegate int HLSStopDelegate(int f_iHlsStreamId);

    /// <summary>
    /// Returns uint, so a result code passed back this way is unsigned, unlike the int returns of
    /// the callbacks above.
    /// </summary>
    internal unsafe delegate uint ThreadProcDelegate();
}
