using System;
using System.Collections.Generic;
using Talmevel.Common;
using Talmevel.Log.Application;
using Talmevel.LoggerLib;
using EventDefinition = Talmevel.LoggerLib.EventDefinition;
using Talmevel.Media.Types;
using Talmevel.Shared;
using Talmevel.Shared.Media;

namespace Talmevel.Media
{
    /// <summary>
    /// Creates a media detector wrapper around CMediaDetector, and provides methods for detecting
    /// metadata about media files.
    /// </summary>
    public class MediaDetector
    {
        #region Fields

        /// <summary>
        /// Default <see cref="MediaDetector.FrameUpdateCallback"/> check progress interval.
        /// </summary>
        public static readonly TimeSpan DefaultProgressUpdateInterval = new TimeSpan(0, 0, 5);

        /// <summary>
        /// Default interval to wait for end of stream on MP4V2 encoding.
        /// </summary>
        public static readonly TimeSpan DefaultEncodeEOSTimeoutInterval = new TimeSpan(0, 0, 5);

        /// <summary>
        /// Default <see cref="MediaDetector.FrameUpdateCallback"/> timeout interval.
        /// </summary>
        public static readonly TimeSpan DefaultTimeoutInterval = new TimeSpan(0, 1, 0);

        /// <summary>
        /// Default interval to wait for complete check.
        /// </summary>
        public static readonly TimeSpan DefaultCompleteCheckInterval = new TimeSpan(0, 0, 30);

        /// <summary>
        /// Default progress settings to use if not progress settings are specified.
        /// </summary>
        private static readonly ProgressSettings defaultProgressSettings = new ProgressSettings(null, DefaultProgressUpdateInterval, DefaultTimeoutInterval, DefaultCompleteCheckInterval, DefaultEncodeEOSTimeoutInterval);

        #endregion

        #region Properties

        /// <summary>
        /// Gets information about the media file including tracks and video metadata.
        /// </summary>
        public MediaInfo MediaInfo { get; set; }
        #endregion

        #region Constructors

        /// <summary>
        /// Constructs a new instance of the TalmevelMediaDetector object and uses it to detect information about the media
        /// files provided.
        /// </summary>
        /// <param name="videoFilename">The path to a video file.</param>
        /// <param name="audioFilename">The path to an audio file.</param>
        public MediaDetector(string videoFilename, string audioFilename)
            : this(videoFilename, audioFilename, defaultProgressSettings)
        {
        }

        /// <summary>
        /// Constructs a new instance of the TalmevelMediaDetector object and uses it to detect information 
        /// about the media files provided.
        /// If callback is not null, CMediaDetector.FrameUpdate will consult callback to determine if it should
        /// return end of stream.
        /// </summary>
        /// <param name="videoFilename">The path to a video file.</param>
        /// <param name="audioFilename">The path to an audio file.</param>
        /// <param name="callback">
        /// The <see cref="Talmevel.Shared.Media.ProgressCallback"/>. If non-null, 
        /// <see cref="Talmevel.Media.CMediaDetector.FrameUpdate"/> will consult callback.
        ///</param>
        public MediaDetector(string videoFilename, string audioFilename, ProgressCallback callback)
            : this(videoFilename, audioFilename, callback == null ? defaultProgressSettings : new ProgressSettings(callback, DefaultProgressUpdateInterval, DefaultTimeoutInterval, DefaultCompleteCheckInterval, DefaultEncodeEOSTimeoutInterval))
        {
        }


        /// <summary>
        /// Constructs a new instance of the TalmevelMediaDetector object and uses it to detect information 
        /// about the media files provided.
        /// If callback is not null, CMediaDetector.FrameUpdate will consult callback to determine if it should
        /// return end of stream.
        /// </summary>
        /// <param name="videoFilename">The path to a video file.</param>
        /// <param name="audioFilename">The path to an audio file.</param>
        /// <param name="progressSettings">
        /// The <see cref="Talmevel.Shared.Media.ProgressSettings"/> containing frame check update parameters. 
        ///</param>
        public MediaDetector(string videoFilename, string audioFilename, ProgressSettings progressSettings)
        {
            // Settings are required on every path, including when both names are the same.
            ChkArg.IsNotNull(progressSettings, "progressSettings");
            // Equal names, including both null, go through single-file detection. Two nulls are
            // then rejected by the next check.
            if (videoFilename == audioFilename)
            {
                ChkArg.IsNotNullOrEmpty(videoFilename, "videoFilename");
                var detector = new MediaDetector(videoFilename, progressSettings);
                // The inner detector's MediaInfo object is reused as is. The inner detector itself
                // is not kept.
                this.MediaInfo = detector.MediaInfo;
            }
            else
            {
                // The names differ, so the tracks from each file are merged into one MediaInfo. If
                // one name is null and the other is empty, both are skipped and the result has no
                // tracks and raises no exception.
                this.MediaInfo = new MediaInfo();
                if (!string.IsNullOrEmpty(videoFilename))
                {
                    // The video file is read first, so its tracks come before the audio file's
                    // tracks in every list.
                    var videoMediaDetector = new MediaDetector(videoFilename, progressSettings);
                    this.MediaInfo.VideoTrackInfoList.AddRange(videoMediaDetector.MediaInfo.VideoTrackInfoList);
                    this.MediaInfo.AudioTrackInfoList.AddRange(videoMediaDetector.MediaInfo.AudioTrackInfoList);
                    this.MediaInfo.NonAVTrackInfoList.AddRange(videoMediaDetector.MediaInfo.NonAVTrackInfoList);
                }
                // The audio file's video and non-AV tracks are merged as well, not just its audio
                // tracks.
                if (!string.IsNullOrEmpty(audioFilename))
                {
                    var audioMediaDetector = new MediaDetector(audioFilename, progressSettings);
                    this.MediaInfo.VideoTrackInfoList.AddRange(audioMediaDetector.MediaInfo.VideoTrackInfoList);
                    this.MediaInfo.AudioTrackInfoList.AddRange(audioMediaDetector.MediaInfo.AudioTrackInfoList);
                    this.MediaInfo.NonAVTrackInfoList.AddRange(audioMediaDetector.MediaInfo.NonAVTrackInfoList);
                }
            }
        }

        /// <summary>
        /// Constructs a new instance of the TalmevelMediaDetector object and uses it to detect 
        /// information about the media file provided.
        /// </summary>
        /// <param name="filename">The path to the media file.</param>
        public MediaDetector(string filename)
            : this(filename, defaultProgressSettings)
        {
        }

        /// <summary>
        /// Constructs a new instance of the TalmevelMediaDetector object and uses it to detect 
        /// information about the media file provided.
        /// If callback is not null, CMediaDetector.FrameUpdate will consult callback to determine if it should
        /// return end of stream.
        /// </summary>
        /// <param name="filename">The path to the media file.</param>
        /// <param name="callback">
        /// The <see cref="Talmevel.Shared.Media.ProgressCallback"/>. If non-null, 
        /// <see cref="Talmevel.Media.CMediaDetector.FrameUpdate"/> will consult callback.
        ///</param>
        public MediaDetector(string filename, ProgressCallback callback)
            : this(filename, callback == null ? defaultProgressSettings : new ProgressSettings(callback, DefaultProgressUpdateInterval, DefaultTimeoutInterval, DefaultCompleteCheckInterval, DefaultEncodeEOSTimeoutInterval))
        {
        }

        /// <summary>
        /// Constructs a new instance of the TalmevelMediaDetector object and uses it to detect 
        /// information about the media file provided.
        /// If callback is not null, CMediaDetector.FrameUpdate will consult callback to determine if it should
        /// return end of stream.
        /// </summary>
        /// <param name="filename">The path to the media file.</param>
        /// <param name="progressSettings">
        /// The <see cref="Talmevel.Shared.Media.ProgressSettings"/> containing frame check update parameters.
        ///</param>
        public MediaDetector(string filename, ProgressSettings progressSettings)
        {
            // Only null or empty names are rejected here. A missing file shows up as a
            // MediaException from the try block below.
            ChkArg.IsNotNullOrEmpty(filename, "filename");
            try
            {
                Logger.Log(EventDefinition.MediaDetector_TalmevelMediaDetectorStart, filename);

                // construct new CMediaDetector with filename and callback, and get MediaInfo from it
                using (CMediaDetector mediaDetector = new CMediaDetector(filename, (string)null, progressSettings))
                {
                    // MediaInfo is read before the using block disposes the native detector, so
                    // the result must not depend on that detector staying alive.
                    this.MediaInfo = mediaDetector.GetMediaInfo();
                    Logger.Log(EventDefinition.MediaDetector_TalmevelMediaDetectorEnd, filename);
                }
            }
            catch (Exception e)
            {
                // Any failure, including one from GetMediaInfo, is logged and rethrown as a
                // MediaException with the original exception as the inner exception. The
                // constructor never returns an instance with MediaInfo unset.
                Logger.Log(EventDefinition.MediaDetector_TalmevelMediaDetectorFailed, e, filename);
                throw new MediaException(string.Format("Could not initialize MediaInfo instance. No supplied media detection methods succeeded.\nfilename:{0}\n", filename), true, e);
            }
        }
        #endregion
    }
}
