/*
 * Configures an H.264 encode output with resolution, resize mode, GOP duration, optional framerate
 * and CABAC and B-frame switches, deriving its maximum bitrate from the target.
 */
using Talmevel.Common.Media;
using System;
using System.Drawing;

namespace Talmevel.Media.Common.Encoding
{
    public class VideoH264EncodeOutputConfig : EncodeOutputConfig
    {
        /// <summary>
        /// The maximum bitrate is the target times MaxBitrateMultiple, taken from encoderSettings
        /// when given, else from Settings.Default, whose default is 2.0; a 1,000,000 bps target
        /// then gives 2,000,000, truncated to int.
        /// </summary>
        public VideoH264EncodeOutputConfig(string outputFilePath, int targetBitrate, Size resolution, ResizeMode resizeMode, TimeSpan gopDuration, double? framerate, H264EncoderSettings encoderSettings)
            : base(outputFilePath, targetBitrate, encoderSettings != null ? (int)(encoderSettings.MaxBitrateMultiple * targetBitrate) : (int)(Settings.Default.MaxBitrateMultiple * targetBitrate))
        {
            // Only Stretch and PreserveAspectRatio pass; any other ResizeMode is rejected before
            // the properties are set.
            Talmevel.Common.ChkArg.IsTrue(resizeMode == ResizeMode.Stretch || resizeMode == ResizeMode.PreserveAspectRatio, String.Format("Unsupported resizeMode value ({0}), only PreserveAspectRatio and Stretch are supported.", resizeMode));

            Resolution = resolution;
            GopDuration = gopDuration;
            Framerate = framerate;
            ImageResizeMode = resizeMode;

            // Without encoderSettings, CABAC and B-frames are both off.
            if (encoderSettings != null)
            {
                CabacEnabled = encoderSettings.CabacEnabled;
                BFramesEnabled = encoderSettings.BFramesEnabled;
            }
            else
            {
                CabacEnabled = false;
                BFramesEnabled = false;
            }
        }

        public Size Resolution { get; }
        public double? Framerate { get; }
        public TimeSpan GopDuration { get; }
        public ResizeMode ImageResizeMode { get; }

        public bool CabacEnabled { get; }
        public bool BFramesEnabled { get; }
    }
}
