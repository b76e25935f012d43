using System;
using System.Collections.Generic;
using System.IO;

using Talmevel.Common;
using Talmevel.Common.Media.ObjectModel;
using Talmevel.Log.Application;
using Talmevel.LoggerLib;
using EventDefinition = Talmevel.LoggerLib.EventDefinition;
using Talmevel.Media;
using Talmevel.Shared;
using Talmevel.Shared.Media;
using Talmevel.Shared.ObjectModel.V1;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;

namespace Talmevel.EncoderPackagerShared
{
    /// <summary>
    /// Detects and fills a <see cref="MediaFile"/> object for a given local path.
    /// </summary>
    public static class MediaFileDetector
    {
        #region Public Methods

        /// <summary>
        /// Creates MediaFile objects from a list of file names.
        /// </summary>
        /// <param name="sourceFilenames">A list of full paths.</param>
        /// <returns>List of MediaFile objects.</returns>
        public static IList<MediaFile> ConvertFilenamesToMediaFiles(IList<string> sourceFilenames)
        {
            // Only files that MediaTypesHelper treats as audio or video are kept, so the result
            // can be shorter than the input. An empty input list gives an empty result.
            List<MediaFile> mediaFiles = new List<MediaFile>();
            ChkArg.IsNotNull(sourceFilenames, "sourceFilenames");
            foreach (string inputFile in sourceFilenames)
            {
                // Other files are skipped silently, with no log and no failed record.
                if (Talmevel.Shared.MediaTypesHelper.IsAudioOrVideoType(inputFile))
                {
                    mediaFiles.Add(MediaFileDetector.CreateMediaFile(inputFile));
                }
            }
            return mediaFiles;
        }

        /// <summary>
        /// Generate a <see cref="MediaFile"/> representation from a local file.
        /// </summary>
        /// <param name="filename">The file path to build a <see cref="MediaFile"/> from.</param>
        /// <returns>The media file generated from the local file.</returns>
        public static MediaFile CreateMediaFile(string filename)
        {
            MediaDetector mediaDetector = null;

            // The existence check runs before the MediaDetector is built, so a missing file fails
            // as an argument error, not as a MediaException from detection.
            ChkArg.IsTrue(Win32.FileExists(filename), String.Format("File does not exist:{0}", filename));
            mediaDetector = new MediaDetector(filename);

            return MediaFileDetector.CreateMediaFile(filename, mediaDetector);
        }

        /// <summary>
        /// Generate a <see cref="MediaFile"/> representation from a local file and a <see cref="MediaDetector"/>.
        /// </summary>
        /// <param name="filename">The file path to build a <see cref="MediaFile"/> from.</param>
        /// <param name="mediaDetector">The media detector object for the file.</param>
        /// <returns>The media file generated from the local file.</returns>
        public static MediaFile CreateMediaFile(string filename, MediaDetector mediaDetector)
        {
            MediaFile mediaFile = null;

            // The check is repeated here because this public overload can be called directly with
            // a detector built elsewhere.
            ChkArg.IsTrue(Win32.FileExists(filename), String.Format("File does not exist:{0}", filename));
            mediaFile = new MediaFile
            {
                Id = TalmevelGuid.NewGuid(),
                MediaStream = null,
                Location = filename
            };
            // A null detector is rejected inside FillMediaFile. DetectionResult becomes Valid
            // only when FillMediaFile finds usable tracks and a positive duration.
            FillMediaFile(mediaDetector, filename, mediaFile);
            return mediaFile;
        }

        /// <summary>
        /// Detect the media file from a local path on disk.
        /// </summary>
        /// <param name="stream">The media stream associated with this file.</param>
        /// <param name="localPath">The path to the media file on local disk.</param>
        /// <returns>An unsaved MediaFile object for the detected media.</returns>
        public static MediaFile Detect(MediaStream stream, string localPath)
        {
            ChkArg.IsNotNull(stream, "stream");
            ChkArg.IsNotNull(localPath, "localPath");
            // The object key is the session id joined with the bare file name, so the directory
            // part of localPath is dropped. Two files with the same name in one session get the
            // same key.
            string contentStoreObjectKey = Win32.PathCombine(stream.SessionId.ToString(), Path.GetFileName(localPath));
            return MediaFileDetector.DetectInternal(localPath, contentStoreObjectKey, stream);
        }

        /// <summary>
        /// Detect the media file from a local path on disk.
        /// </summary>
        /// <remarks>Use this method for testing purposes only, this method will create a content store object
        /// key.</remarks>
        /// <param name="sessionId">The session id of the stream.</param>
        /// <param name="localPath">The path to the media file on disk.</param>
        /// <returns>An unsaved MediaFile object for the detected media.</returns>
        public static MediaFile Detect(Guid sessionId, string localPath)
        {
            // An empty Guid is rejected because it would become the first part of the object key.
            ChkArg.IsNotGuidEmpty(sessionId, "sessionId");
            ChkArg.IsNotNull(localPath, "localPath");
            string contentStoreObjectKey = Win32.PathCombine(sessionId.ToString(), Path.GetFileName(localPath));
            // No stream is passed, so the result is not added to any stream's MediaFiles.
            return MediaFileDetector.DetectInternal(localPath, contentStoreObjectKey, null);
        }

        /// <summary>
        /// Detect the media file from a local path on disk.
        /// </summary>
        /// <param name="localPath">The path to the media file on disk.</param>
        /// <param name="contentStoreObjectKey">The content store object key for the <see cref="MediaFile"/>.</param>
        /// <returns>An unsaved MediaFile object for the detected media.</returns>
        public static MediaFile Detect(string localPath, string contentStoreObjectKey)
        {
            // This overload uses the key exactly as given and attaches no stream. localPath is
            // still checked for null or empty in DetectInternal.
            return MediaFileDetector.DetectInternal(localPath, contentStoreObjectKey);
        }
        #endregion

        /// <summary>
        /// Detect the media file from a local path on disk.
        /// </summary>
        /// <param name="localPath">The path to the media file on disk.</param>
        /// <param name="contentStoreObjectKey">The content store object key for the <see cref="MediaFile"/>.</param>
        /// <param name="stream">The media stream associated with the file.</param>
        /// <returns>An unsaved MediaFile object for the detected media.</returns>
        private static MediaFile DetectInternal(string localPath, string contentStoreObjectKey, MediaStream stream = null)
        {
            ChkArg.IsNotNullOrEmpty(localPath, "localPath");
            // The record starts as Invalid, so every early exit below (constructor exception, no
            // tracks, no duration) returns an Invalid record without any extra code.
            MediaFile mediaFile = new MediaFile
            {
                Id = TalmevelGuid.NewGuid(),
                MediaStream = stream,
                DetectionResult = DetectionResult.Invalid, // assume failed
                Location = contentStoreObjectKey
            };
            // The file is attached to the stream before detection, so failed detections still
            // appear in stream.MediaFiles.
            if (stream != null)
            {
                // The lock is taken on the collection itself, so other code adding to the same
                // stream must lock that same object.
                lock (stream.MediaFiles)
                {
                    stream.MediaFiles.Add(mediaFile);
                }
            }

            MediaDetector mediaDetector = null;
            // Detection errors are logged and swallowed here. The caller always gets a record back
            // and must check DetectionResult instead of catching.
            try
            {
                mediaDetector = new MediaDetector(localPath);
            }
            catch (Exception ex)
            {
                Logger.Log(EventDefinition.EncoderPackagerShared_MediaFile_MediaDetectorException, ex, localPath);
            }
            if (mediaDetector != null)
            {
                FillMediaFile(mediaDetector, localPath, mediaFile);
            }
            return mediaFile;
        }

		private static uint? ConvertAudioSubtypeToFourCC(Guid audioSubtype)
        {
            uint? result = null;
            uint subtype = BitConverter.ToUInt32(audioSubtype.ToByteArray(), 0);
            if (subtype != 0)
                result = subtype;
            return result;
        }


        /// <summary>
        /// Fill a <see cref="MediaFile"/> with information from a <see cref="MediaDetector"/>.
        /// </summary>
        /// <param name="detector">The media detector containing the media information.</param>
        /// <param name="path">The path to the original media file.</param>
        /// <param name="mediaFile">The MediaFile that will be modified using the stream information.</param>
        public static void FillMediaFile(MediaDetector detector, string path, MediaFile mediaFile)
        {
            ChkArg.IsNotNull(detector, "detector");
            MediaFileDetector.FillMediaFile(detector.MediaInfo, path, mediaFile);
        }

        /// <summary>
        /// Fill a <see cref="MediaFile"/> with information from a <see cref="Talmevel.Shared.Media.MediaInfo"/> instance.
        /// </summary>
        /// <param name="mediaInfo">The <see cref="Talmevel.Shared.Media.MediaInfo"/> containing the media information.</param>
        /// <param name="path">The path to the original media file.</param>
        /// <param name="mediaFile">The <see cref="MediaFile"/> that will be modified using the stream information.</param>
        public static void FillMediaFile(MediaInfo mediaInfo, string path, MediaFile mediaFile)
        {
            // The HLSIncompatible flag is captured first and restored at the end, so the caller's
            // value survives the fill on every branch.
            bool hlsIncompatible = mediaFile.HLSIncompatible;
            ChkArg.IsNotNull(mediaInfo, "mediaInfo");
            ChkArg.IsNotNull(path, "path");
            ChkArg.IsNotNull(mediaFile, "mediaFile");

            // The container type comes from the file extension of path only, not from the content.
            mediaFile.ContainerType = ContainerTypeHelper.GetContainerTypeFromExtension(Path.GetExtension(path));

            long? shortestTrackDuration = mediaInfo.GetShortestTrackDuration();
            // The track check comes before the duration check, so a file with neither audio nor
            // video logs NoAudioVideo even when it has no duration either.
            if (!mediaInfo.HasAudio() && !mediaInfo.HasVideo())
            {
                Logger.Log(EventDefinition.EncoderPackagerShared_MediaFile_NoAudioVideo, path);
            }
            else if (shortestTrackDuration == null || shortestTrackDuration <= 0)
            {
                Logger.Log(EventDefinition.EncoderPackagerShared_MediaFile_NoDuration, path);
            }
            else
            {
                Logger.Log(EventDefinition.EncoderPackagerShared_MediaFile_EndDetection, path);
                mediaFile.DetectionResult = DetectionResult.Valid;
                // The content lists are replaced, not appended, so filling the same record twice
                // does not duplicate tracks.
                mediaFile.AudioContents = new List<AudioFileContent>();
                mediaFile.VideoContents = new List<VideoFileContent>();
                foreach (AudioTrackInfo audioTrackInfo in mediaInfo.AudioTrackInfoList)
                {
                    // StartTime and Duration are read as ticks of 100 ns. For example, 50,000,000
                    // ticks gives 5 seconds.
                    mediaFile.AudioContents.Add(new AudioFileContent
                    {
                        Id = TalmevelGuid.NewGuid(),
                        ChannelCount = (int)audioTrackInfo.Channels,
                        Bitrate = audioTrackInfo.Bitrate,
                        AudioCodecID = audioTrackInfo.MediaSubtype,
                        DiscontinuityCount = audioTrackInfo.DiscontinuityCount,
                        Framerate = audioTrackInfo.AverageSampleRate,
                        InvalidFrameCount = audioTrackInfo.InvalidFrameCount,
                        MediaFile = mediaFile,
                        OverlappingFrameCount = audioTrackInfo.OverlappingFrameCount,
                        TotalFrames = audioTrackInfo.SampleCount,
                        Type = MediaType.Audio,
                        RelativeStart = new TimeSpan(audioTrackInfo.StartTime),
                        Duration = new TimeSpan(audioTrackInfo.Duration),
                        SampleRateHz = audioTrackInfo.Frequency
                    });
                }

                foreach (VideoTrackInfo videoTrackInfo in mediaInfo.VideoTrackInfoList)
                {
                    mediaFile.VideoContents.Add(new VideoFileContent
                    {
                        Id = TalmevelGuid.NewGuid(),
                        Height = (int)videoTrackInfo.FrameHeight,
                        PixelAspectRatioX = (int)videoTrackInfo.PixelAspectRatioX,
                        PixelAspectRatioY = (int)videoTrackInfo.PixelAspectRatioY,
                        Width = (int)videoTrackInfo.FrameWidth,
                        Bitrate = videoTrackInfo.Bitrate,
                        VideoCodecFourCC = videoTrackInfo.FourCC,
                        DiscontinuityCount = videoTrackInfo.DiscontinuityCount,
                        Framerate = videoTrackInfo.AverageSampleRate,
                        InvalidFrameCount = videoTrackInfo.InvalidFrameCount,
                        MediaFile = mediaFile,
                        OverlappingFrameCount = videoTrackInfo.OverlappingFrameCount,
                        TotalFrames = videoTrackInfo.SampleCount,
                        Type = MediaType.Video,
                        RelativeStart = new TimeSpan(videoTrackInfo.StartTime),
                        Duration = new TimeSpan(videoTrackInfo.Duration)
                    });
                }

                // Extra tracks are kept. They are only logged, not rejected.
                if (mediaFile.VideoContents.Count > 1 || mediaFile.AudioContents.Count > 1)
                {
                    Logger.Log(EventDefinition.EncoderPackagerShared_MediaFile_MultipleAudioVideoContents, path);
                }
            }
            // This restores the value captured at entry.
            mediaFile.HLSIncompatible = hlsIncompatible;
        }
    }
}
