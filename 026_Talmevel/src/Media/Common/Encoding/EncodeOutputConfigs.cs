/*
 * Carries the settings for an audio or a video encode output, each built on the shared base that
 * takes the output path, target bitrate and max bitrate. Audio settings stay writable after
 * construction, while video settings are get-only and so are fixed once the constructor's
 * resize-mode check has passed.
 */
using System;
using MediaConsts = Talmevel.Media.Common.Constants;
using System.Drawing;
using Talmevel.Common;

namespace Talmevel.Media.Common.Encoding
{
    public class AudioEncodeOutputConfig : EncodeOutputConfig
    {
        public AudioEncodeOutputConfig(string outputFilePath, int targetBitrate, int maxBitrate, int? channels, int? frequency, bool adjustAudioTimestamps)
            : base(outputFilePath, targetBitrate, maxBitrate)
        {
            Frequency = frequency;
            Channels = channels;
            AdjustAudioTimestamps = adjustAudioTimestamps;
        }

        /// <summary>
        /// Channels and Frequency are nullable, so a config can leave the channel count and
        /// frequency unset.
        /// </summary>
        public int? Channels { get; set; }

        public int? Frequency { get; set; }

        public bool AdjustAudioTimestamps { get; set; }
    }

    public class VideoEncodeOutputConfig : EncodeOutputConfig
    {
        public VideoEncodeOutputConfig(string outputFilePath, int targetBitrate, int maxBitrate, Size resolution, ResizeMode resizeMode, TimeSpan gopDuration, double? framerate)
            : base(outputFilePath, targetBitrate, maxBitrate)
        {
            // Only Stretch and PreserveAspectRatio pass this check, so any other ResizeMode value
            // fails before any property is assigned.
            ChkArg.IsTrue(resizeMode == ResizeMode.Stretch || resizeMode == ResizeMode.PreserveAspectRatio,
                string.Format("Unsupported resizeMode value ({0}), only PreserveAspectRatio and Stretch are supported.", resizeMode));

            Resolution = resolution;
            GopDuration = gopDuration;
            Framerate = framerate;
            ImageResizeMode = resizeMode;
        }

        public Size Resolution { get; }

        public double? Framerate { get; }

        public TimeSpan GopDuration { get; }

        public ResizeMode ImageResizeMode { get; }
    }
}
