using System.Collections.Generic;
using System.Linq;
using Talmevel.Common;
using Talmevel.Media.Common.Data.Composition.V1;
using Talmevel.Media.Common.Encoding;

// ReSharper disable LoopCanBeConvertedToQuery

namespace Talmevel.Media.Composition.Misc
{
    /// <summary>
    /// A group of ContainerTargets and a group of EncodingTargets to be used to generate
    /// all the encodings and containers to eventually be scheduled.
    /// </summary>
    public class EncodeSink
    {
        /// <summary>
        /// A list of EncodingTargets to be used in the completed encode sink.
        /// </summary>
        public List<EncodingTarget> Encodings; 

        /// <summary>
        /// A list of containers to be used to create the output files
        /// </summary>
        public List<ContainerTarget> Containers; 

        /// <summary>
        /// Default constructor of the EncodeSink must be exposed for serialization.
        /// </summary>
        public EncodeSink()
        {
        }

        /// <summary>
        /// Constructor of a new <see cref="EncodeSink"/> object
        /// </summary>
        /// <param name="encodings">A list of EncodingTargets to be used in the completed encode sink</param>
        /// <param name="containers">A list of containers to be used to create the output files</param>
        public EncodeSink(List<EncodingTarget> encodings, List<ContainerTarget> containers)
        {
            // The lists are stored as given, not copied, so the caller and this sink share them.
            Encodings = encodings;
            Containers = containers;
        }

        /// <summary>
        /// Creates an <see cref="EncodeSink"/> to generate a multi-bitrate mp4 files
        /// </summary>
        /// <param name="audioQuality">An audio quality to use for all encodings (audio must have same format in all encodings).  May be null if video only.</param>
        /// <param name="audioSamplesPerSecond">Audio sample rate in samples/second</param>
        /// <param name="videoQualities">A collection of video qualities to encode to for each video stream in its own video file (combined with the audio).  May be null if audio only.</param>
        /// <param name="videoFramesPerSecond">Number of video frames per second</param>
        /// <param name="aspectRatio">Video aspect ratio.  Portrait 4:3=1.333f; landscape 16:9=1.778f</param>
        /// <returns>A new <see cref="EncodeSink"/></returns>
        public static EncodeSink MultiBitrateMp4( EncodeQualityLevel audioQuality, int audioSamplesPerSecond, List<VideoQualityLevel> videoQualities, float videoFramesPerSecond, float aspectRatio )
        {
            // The GOP duration is rounded to the nearest whole millisecond by adding .5 before the
            // int cast. For example, 1999.6 ms becomes 2000 and 1999.4 ms becomes 1999.
            return MultiBitrateMp4( audioQuality, audioSamplesPerSecond, Defaults.AudioCodec, videoQualities, videoFramesPerSecond, aspectRatio, Defaults.VideoCodec, Defaults.VideoBitrateMode, ( int )( .5 + Talmevel.Media.Properties.Settings.Default.H264GopDuration.TotalMilliseconds ), Defaults.VideoEncodingQuality, Defaults.H264Level, Defaults.H264Profile, Defaults.VideoEntropyMode, Defaults.UseBframes );
        }

        /// <summary>
        /// Creates an <see cref="EncodeSink"/> to generate a multi-bitrate mp4 files
        /// </summary>
        /// <param name="audioQuality">An audio quality to use for all encodings (audio must have same format in all encodings).  May be null if video only.</param>
        /// <param name="audioSamplesPerSecond">Audio sample rate in samples/second</param>
        /// <param name="audioCodec">Audio codec to use for encoding</param>
        /// <param name="videoQualities">A collection of video qualities to encode to for each video stream in its own video file (combined with the audio).  May be null if audio only.</param>
        /// <param name="videoFramesPerSecond">Number of video frames per second</param>
        /// <param name="aspectRatio">Video aspect ratio.  Portrait 4:3=1.333f; landscape 16:9=1.778f</param>
        /// <param name="videoCodec">Video codec to use for encoding</param>
        /// <param name="videoBitrateMode">Video bitrate mode to use for encoding</param>
        /// <param name="gopDuration">Video GoP duration.</param>
        /// <param name="videoEncodingQuality">Video encoding quality to use for encoding</param>
        /// <param name="h264Level">H264 profile level</param>
        /// <param name="h264Profile">H264 profile setting</param>
        /// <param name="videoEntropyMode">Video entropy mode to use for encoding</param>
        /// <param name="useBframes">Whether or not to use B-frames</param>
        /// <returns>A new <see cref="EncodeSink"/></returns>
        public static EncodeSink MultiBitrateMp4( EncodeQualityLevel audioQuality, int audioSamplesPerSecond, AudioCodec audioCodec, List<VideoQualityLevel> videoQualities, float videoFramesPerSecond, float aspectRatio, VideoCodec videoCodec, VideoBitrateMode videoBitrateMode, int gopDuration, EncodingQuality videoEncodingQuality, H264Level h264Level, H264Profile h264Profile, VideoEntropyMode videoEntropyMode, bool useBframes )
        {
            // Either audio or at least one video quality must be given. The audio-only branch
            // further down depends on this check, because it reads audioEncoding without testing
            // it for null.
            ChkExpect.IsTrue( audioQuality != null || ( videoQualities != null && videoQualities.Count > 0 ), "An audio or video quality was not specified.  At least one must be specified." );

            // Both lists start empty and are filled in order: audio first, then one video encoding
            // and one container per quality.
            EncodeSink encodeSink = new EncodeSink( new List<EncodingTarget>(), new List<ContainerTarget>() );
            EncodingTarget audioEncoding = null;
            if ( audioQuality != null )
            {
                // Create an audio encoding target
                audioEncoding = new EncodingTarget( "audio_1", new AudioEncodingTarget( audioQuality.Bitrate, audioCodec, audioSamplesPerSecond ), null );
                // Audio is added before any video, so the video id suffixes start at 1 when audio
                // is present.
                encodeSink.Encodings.Add( audioEncoding );
            }

            // A null list is treated as empty, so an audio-only job skips this loop instead of
            // throwing.
            foreach ( VideoQualityLevel videoQuality in videoQualities ?? Enumerable.Empty<VideoQualityLevel>() ) // Create an encoding target for each video quality
            {
                // The integer division drops any remainder. For example, a PixelCount of 921600
                // gives 230400, and a PixelCount of 921602 also gives 230400.
                VideoSize videoSize = VideoSize.Create( ( uint )( videoQuality.PixelCount / 4 ), aspectRatio );
                videoSize = videoSize.Scale( 2F ); // There's no reason to create a stream this small; double minimum resolution.

                // The id suffix is the count of encodings already added, so ids stay unique within
                // the sink. With audio present the first video is "video_1", and without audio it
                // is "video_0". The max bitrate is Bitrate times H264MaxBitrateMultiple, rounded
                // to the nearest integer. For example, 3000 × 1.5 gives 4500.
                EncodingTarget videoEncoding = new EncodingTarget( string.Format( "video_{0}", encodeSink.Encodings.Count ), null, new VideoEncodingTarget( videoQuality.Bitrate, videoBitrateMode, videoCodec, videoEntropyMode, videoFramesPerSecond, gopDuration, h264Level, ( int )( .5 + ( videoQuality.Bitrate * Talmevel.Media.Properties.Settings.Default.H264MaxBitrateMultiple ) ), h264Profile, videoEncodingQuality, videoSize, useBframes ) );
                encodeSink.Encodings.Add( videoEncoding );

                // Create a containerTarget
                int bitrateKbs = videoQuality.Bitrate + ( ( audioEncoding == null ) ? 0 : audioEncoding.Audio.Bitrate );
                // The file name is the combined video and audio bitrate. For example, 3000 + 128
                // gives "3128.mp4". Two qualities whose totals match produce the same file name.
                ContainerTarget containerFile = new ContainerTarget( MediaContainerType.Mp4, string.Format( "{0}.mp4", bitrateKbs ), new List<string>() { videoEncoding.Id }, 0 );
                // When audio exists, every per-quality container refers to the same single audio
                // encoding id, so all files carry identical audio.
                if ( audioEncoding != null ) { containerFile.Encodings.Insert( 0, audioEncoding.Id ); } // Must add audio last as only the first encoding can be of any type.
                encodeSink.Containers.Add( containerFile );
            }

            // This uses the same empty test as the loop above. An audio-only job therefore gets
            // exactly one container, and a job with video never gets this extra one.
            if ( videoQualities == null || videoQualities.Count == 0 )
            {
                // This should be an audio only job so set some defaults for the container
                ContainerTarget containerFile = new ContainerTarget( MediaContainerType.Mp4, string.Format( "{0}.mp4", audioEncoding.Audio.Bitrate ), new List<string>() { audioEncoding.Id }, 0 );
                // The container is named after the audio bitrate alone. For example, a bitrate of
                // 128 gives "128.mp4".
                encodeSink.Containers.Add( containerFile );
            }

            // The returned sink holds one container per video quality, or a single container when
            // there is no video.
            return encodeSink;
        }


        /// <summary>
        /// Static class for default values to use in the EncodeSink class
        /// </summary>
        public static class Defaults
        {
            /// <summary>
            /// The default audio codec to use for all audio encodings.
            /// </summary>
            public static readonly AudioCodec AudioCodec = AudioCodec.AACLC;

            /// <summary>
            /// The default H264 level to use for all video encodings.
            /// </summary>
            public static readonly H264Level H264Level = H264Level.Level4_2;

            /// <summary>
            /// The default H264 profile to use for all video encodings.
            /// </summary>
            public static readonly H264Profile H264Profile = H264Profile.Main;

            /// <summary>
            /// The default video bitrate to use for all video encodings.
            /// </summary>
            public static readonly VideoBitrateMode VideoBitrateMode = VideoBitrateMode.ConstantBitRate;

            /// <summary>
            /// The default video codec to use for all video encodings.
            /// </summary>
            public static readonly VideoCodec VideoCodec = VideoCodec.H264;

            /// <summary>
            /// The default video encoding quality to use for all video encodings.
            /// </summary>
            public static readonly EncodingQuality VideoEncodingQuality = EncodingQuality.Normal;

            /// <summary>
            /// The default video entropy mode to use for all video encodings.
            /// </summary>
            public static readonly VideoEntropyMode VideoEntropyMode = VideoEntropyMode.Cabac;

            /// <summary>
            /// The default setting for B-frames for all video encodings.
            /// </summary>
            public static readonly bool UseBframes = true;
        }
    }
}
