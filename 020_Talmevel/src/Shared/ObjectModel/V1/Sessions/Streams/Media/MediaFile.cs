using Talmevel.Common;
using Talmevel.Common.Helpers;
using Talmevel.Common.Media.ObjectModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Talmevel.Common.Utilities;
using Talmevel.Log.Application;

namespace Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media
{
    /// <summary>
    /// A stored media file and the metadata of its audio and video tracks. Serialized with
    /// IsReference so the MediaStream and MediaFileContent back-references can round-trip without
    /// duplicating objects.
    /// </summary>
    [Serializable]
    [DataContract(IsReference = true)]
    public class MediaFile : TalmevelObject
    {
        public MediaFile()
            : base()
        {
            // New files start as Unknown, so IsValidMediaFile and the validity filters reject them
            // until detection sets Valid.
            this.DetectionResult = DetectionResult.Unknown;
        }

        public MediaFile(string location)
            : this()
        {
            this.Location = location;
        }

        /// <summary>
        /// Makes a new MediaFile object that represents the same MediaFile existing at a remote location in the bucket.
        /// </summary>
        public MediaFile MakeRemote(string objectKey)
        {
            ChkArg.IsNotNullOrWhiteSpace(objectKey, "objectKey");

            // The clone drops MediaStream before deep cloning, so the copy does not pull in the
            // owning stream and its other files.
            MediaFile remoteFile = this.DeepCloneWithoutMediaStream();

            // The object key is stored in Win32 path form, so StreamId can still be parsed from
            // its filename prefix.
            remoteFile.Location = PathHelpers.ForceWin32Path(objectKey);
            foreach (MediaFileContent content in remoteFile.AllMediaFileContents) {
                // Each cloned content's MediaFile back-reference is cleared, so the remote copy's
                // contents no longer point at a file.
                content.MediaFile = null; // Prevents circular reference
            }

            return remoteFile;
        }

        /// <summary>
        /// Contains detailed metadata about the audio content of this media file.
        /// </summary>
        [DataMember]
        public IList<AudioFileContent> AudioContents { get; set; }

        /// <summary>
        /// The container (file) type of this media file.
        /// </summary>
        [DataMember]
        public ContainerType ContainerType { get; set; }

        /// <summary>
        /// The detection result for this media file.
        /// </summary>
        [DataMember]
        public DetectionResult DetectionResult { get; set; }

        /// <summary>
        /// Gets or sets the location of this media file. May be a file path or signal id, returns a file path
        /// </summary>
        [DataMember]
        public string Location { get; set; }

        /// <summary>
        /// Gets or sets the media stream that owns this media file.
        /// </summary>
        [DataMember]
        public MediaStream MediaStream { get; set; }

        /// <summary>
        /// Contains detailed metadata about the video content of this media file.
        /// </summary>
        [DataMember]
        public IList<VideoFileContent> VideoContents { get; set; }

        /// <summary>
        /// Indicates whether or not this media file's video or audio tracks are incompatible with the HLS streaming dashboard.
        /// </summary>
        [DataMember]
        public bool HLSIncompatible { get; set; }

        /// <summary>
        /// Video contents come first, then audio. A null list counts as empty, so callers can
        /// always enumerate the result.
        /// </summary>
        public IEnumerable<MediaFileContent> AllMediaFileContents
        {
            get
            {
                if (this.VideoContents != null && this.AudioContents != null)
                {
                    return this.VideoContents.Concat<MediaFileContent>(this.AudioContents);
                }
                else if (this.VideoContents != null)
                {
                    return this.VideoContents;
                }
                else if (this.AudioContents != null)
                {
                    return this.AudioContents;
                }
                else
                {
                    return Enumerable.Empty<MediaFileContent>();
                }
            }
        }

        /// <summary>
        /// This is parsed from Location on every read and throws if the filename prefix is not a
        /// GUID. It does not look at MediaStream.
        /// </summary>
        public Guid StreamId
        {
            get { return GetStreamIdFromFilename(Location); }
        }

        public MediaFile DeepCloneWithoutMediaStream()
        {
            // MemberwiseClone gives a shallow copy whose MediaStream can be nulled without
            // touching this instance. The deep clone then runs on that copy alone.
            MediaFile clone = (MediaFile)this.MemberwiseClone();
            clone.MediaStream = null;

            return ObjectUtil.DeepClone(clone);
        }

        /// <summary>
        /// Returns the duration of the shortest track (audio or video)
        /// Note: Tracks do not have an intrinsic duration
        /// Their duration is a calculated from the timestamps of their frames
        /// </summary>
        /// <returns>TimeSpan representation of the shortest track (audio or video) in this file</returns>
        public TimeSpan GetShortestTrackDuration()
        {
            // The first track seeds the minimum. With no tracks, or a file that is not Valid, the
            // result stays TimeSpan.Zero.
            bool firstContentFound = false;
            TimeSpan shortestContentDuration = TimeSpan.Zero;

            if (this.DetectionResult == DetectionResult.Valid)
            {
                foreach (MediaFileContent content in this.VideoContents ?? Enumerable.Empty<MediaFileContent>())
                {
                    // The <= keeps the later of two equal durations. Since they are equal, the
                    // result does not change.
                    if (!firstContentFound || content.Duration <= shortestContentDuration)
                    {
                        firstContentFound = true;
                        shortestContentDuration = content.Duration;
                    }
                }

                foreach (MediaFileContent content in this.AudioContents ?? Enumerable.Empty<MediaFileContent>())
                {
                    if (!firstContentFound || content.Duration <= shortestContentDuration)
                    {
                        firstContentFound = true;
                        shortestContentDuration = content.Duration;
                    }
                }
            }

            return shortestContentDuration;
        }

        /// <summary>
        /// Returns the duration of the longest track (audio or video)
        /// Note: Tracks do not have an intrinsic duration
        /// Their duration is a calculated from the timestamps of their frames
        /// </summary>
        /// <returns>TimeSpan representation of the longest track (audio or video) in this file</returns>
        public TimeSpan GetLongestTrackDuration()
        {
            TimeSpan? longestContentDuration = null;

            // The file must be Valid with a non-empty Location and at least one track, so
            // longestContentDuration is always set before .Value is read.
            ChkExpect.IsTrue(IsValidMediaFile, "Cannot get duration. This is an invalid media file.");
            ChkExpect.IsTrue(AllMediaFileContents.Any(), "Cannot get duration. MediaFile has no audio or video stream");

            foreach (MediaFileContent content in this.AllMediaFileContents)
            {
                if (!longestContentDuration.HasValue || longestContentDuration.Value < content.Duration)
                {
                    longestContentDuration = content.Duration;
                }
            }

            return longestContentDuration.Value;
        }

        /// <summary>
        /// Returns the max pixel count of the video tracks of this media file.
        /// </summary>
        /// <returns>Max pixel count, Null if no video track list exists</returns>
        public int? GetMaxPixelCountStream()
        {
            if (this == null) return null;
            // Width and Height must both have values, or .Value throws. An empty VideoContents
            // list makes Max throw, while a null list returns null. For example, a 1920x1080 track
            // gives 2073600.
            return this.VideoContents?.Select(x => x.Width.Value * x.Height.Value).Max();
        }

        /// <summary>
        /// Gets a value indicating whether this media file has an accompanying audio track.
        /// </summary>
        public bool HasAudio
        {
            get { return (this.AudioContents != null && this.AudioContents.Count > 0); }
        }

        /// <summary>
        /// Gets a value indicating whether this media file has an accompanying video track.
        /// </summary>
        public bool HasVideo
        {
            get { return (this.VideoContents != null && this.VideoContents.Count > 0); }
        }

        /// <summary>
        /// The size of this media file in bytes.
        /// </summary>
        public long? Size { get; set; }

        /// <summary>
        /// Returns whether or not the media file is null and whether the file is valid
        /// </summary>
        public bool IsValidMediaFile
        {
            get { return !string.IsNullOrEmpty(Location) && this.DetectionResult == DetectionResult.Valid; }
        }

        /// <summary>
        /// Parses the stream ID from a media file name prefix
        /// NOTE: This method does not validate whether the media file has a valid
        /// stream ID
        /// </summary>
        /// <param name="filename">The original filename with prefix</param>
        /// <returns>Returns the stream id parsed from the file name prefix</returns>
        public static Guid GetStreamIdFromFilename(string filename)
        {
            ChkArg.IsNotNull(filename, "filename");
            // The stream ID is read from the prefix of the file name with the directory part
            // removed.
            string guidString = MediaTypesHelper.GetFilenamePrefixWithoutPath(filename);

            ChkExpect.IsNotNull(guidString, "guidString");

            Guid streamID;
            if (!Guid.TryParse(guidString, out streamID))
            {
                throw new Exception(string.Format("Failed to parse guid from filename prefix {0} from original filename {1}", guidString, filename));
            }

            return streamID;
        }

        public static IEnumerable<MediaFile> GetAllMediaFilesForStream(IEnumerable<MediaFile> mediaFiles, Guid streamId)
        {
            // Only Valid files are returned. A Valid file with an owning stream is matched on
            // MediaStream.Id. A Valid file without one is matched by parsing its Location, which
            // throws if Location has no GUID prefix.
            return mediaFiles
                .Where(mediaFile => mediaFile.IsValidMediaFile && (mediaFile.MediaStream != null
                            ? mediaFile.MediaStream.Id == streamId
                            : GetStreamIdFromFilename(mediaFile.Location) == streamId));
        }

        public static IEnumerable<MediaFile> GetValidMediaFiles(IEnumerable<MediaFile> mediaFiles, Guid? streamID)
        {
            IEnumerable<MediaFile> mediaFilesList = null;

            // With a stream filter, validity is left to GetAllMediaFilesForStream. Without one,
            // only DetectionResult == Valid is required and Location is not checked.
            if (streamID.HasValue)
            {
                mediaFilesList = GetAllMediaFilesForStream(mediaFiles, streamID.Value);
            }
            else
            {
                mediaFilesList = mediaFiles
                    .Where(mediafile => mediafile.DetectionResult == DetectionResult.Valid);
            }

            // The Any check enumerates the lazy query once here, and the caller enumerates it
            // again.
            if (mediaFilesList == null || !mediaFilesList.Any())
            {
                mediaFilesList = new List<MediaFile>();
            }

            return mediaFilesList;
        }

        /// <summary>
        /// Returns the duration of the shortest media file (audio or video)
        /// </summary>
        /// <returns>TimeSpan representation of the duration of the shortest media file (audio or video)</returns>
        public static TimeSpan GetShortestTrackDuration(IEnumerable<MediaFile> mediaFiles)
        {
            TimeSpan? shortestDuration = null;

            // This throws on a null or empty sequence, and on any file that is not valid, so
            // shortestDuration is always set by the end.
            ChkArg.IsNotNullOrEmpty<MediaFile>(mediaFiles, "mediaFiles");
            foreach (MediaFile mediaFile in mediaFiles)
            {
                ChkArg.IsTrue(mediaFile.IsValidMediaFile, "mediaFile was not valid: " + mediaFile.Location);
                TimeSpan contentShortestDuration = mediaFile.GetShortestTrackDuration();

                if (!shortestDuration.HasValue || contentShortestDuration < shortestDuration.Value)
                {
                    shortestDuration = contentShortestDuration;
                }
            }

            return shortestDuration.Value;
        }

        public static IEnumerable<MediaFile> GetOrderedVideoMediaFiles(IEnumerable<MediaFile> mediaFiles, Guid? streamID)
        {
            List<MediaFile> videoMediaFileList = GetVideoMediaFiles(mediaFiles, streamID).ToList();
            // Sorted in ascending order by the first video track's bitrate. GetVideoMediaFiles
            // guarantees that track exists and has a bitrate, so .Value is safe here.
            videoMediaFileList.Sort((mediaFile1, mediaFile2) => mediaFile1.VideoContents[0].Bitrate.Value.CompareTo(mediaFile2.VideoContents[0].Bitrate.Value));

            return videoMediaFileList;
        }

        /// <summary>
        /// Returns all the valid media files that contain a video stream.
        /// </summary>
        public static IEnumerable<MediaFile> GetVideoMediaFiles(IEnumerable<MediaFile> mediaFiles)
        {
            return GetVideoMediaFiles(mediaFiles, null);
        }

        /// <summary>
        /// Returns all the valid media files that contain a video stream.
        /// </summary>
        public static IEnumerable<MediaFile> GetVideoMediaFiles(IEnumerable<MediaFile> mediaFiles, Guid? streamID)
        {
            return GetValidMediaFiles(mediaFiles, streamID)
                .Where(mediafile => mediafile.HasVideo && mediafile.VideoContents.Count > 0 && mediafile.VideoContents[0].Bitrate.HasValue);
        }

        public static IEnumerable<MediaFile> GetOrderedAudioMediaFiles(IEnumerable<MediaFile> mediaFiles, Guid? streamIdInclusionFilter)
        {
            List<MediaFile> audioMediaFileList = GetAudioMediaFiles(mediaFiles, streamIdInclusionFilter).ToList();
            // Sorted in ascending order by the first audio track's bitrate. GetAudioMediaFiles
            // guarantees that track exists and has a bitrate.
            audioMediaFileList.Sort((mediaFile1, mediaFile2) => mediaFile1.AudioContents[0].Bitrate.Value.CompareTo(mediaFile2.AudioContents[0].Bitrate.Value));
            return audioMediaFileList;
        }

        /// <summary>
        /// Returns all the valid media files that contain a audio stream.
        /// </summary>
        public static IEnumerable<MediaFile> GetAudioMediaFiles(IEnumerable<MediaFile> mediaFiles)
        {
            return GetAudioMediaFiles(mediaFiles, null);
        }

        /// <summary>
        /// Returns all the valid media files that contain a audio stream for this stream ID.
        /// </summary>
        public static IEnumerable<MediaFile> GetAudioMediaFiles(IEnumerable<MediaFile> mediaFiles, Guid? streamID)
        {
            return GetValidMediaFiles(mediaFiles, streamID)
                .Where(mediafile => mediafile.HasAudio && mediafile.AudioContents.Count > 0 && mediafile.AudioContents[0].Bitrate.HasValue);
        }

        /// <summary>
        /// Returns the output file tag for this GUI stream if the list of mediafiles passed in only contain audio or video bit rate files.
        /// This is currently used to differentiate between GUI primary streams containing only audio Vs only video
        /// </summary>
        public static string GetOutputFileTag(IEnumerable<MediaFile> outputMediaFiles, bool isPrimary)
        {
            // For a primary stream, video takes precedence and gives "DV". Only audio-only output
            // gives "AUDIO". A secondary stream must have video and always gives "OBJECT".
            if (isPrimary)
            {
                if (GetVideoMediaFiles(outputMediaFiles).Any())
                {
                    return "DV";
                }

                ChkExpect.IsTrue(GetAudioMediaFiles(outputMediaFiles).Any(), "No media files found with audio or video stream for primary stream import");
                return "AUDIO";
            }

            ChkExpect.IsTrue(GetVideoMediaFiles(outputMediaFiles).Any(), "No media files found with video stream for secondary stream import");
            return "OBJECT";
        }

        /// <summary>
        /// Returns the highest bitrate video media file
        /// </summary>
        /// <param name="mediaFiles">The media files.</param>
        /// <returns></returns>
        public static MediaFile GetHighestBitrateVideoMediaFile(IEnumerable<MediaFile> mediaFiles)
        {
            // The list is sorted in ascending order, so the last file has the highest bitrate. An
            // empty list gives null.
            return GetOrderedVideoMediaFiles(mediaFiles, null).LastOrDefault();
        }

        /// <summary>
        /// Returns the highest bitrate video media file
        /// </summary>
        /// <param name="mediaFiles">The media files.</param>
        /// <returns></returns>
        public static MediaFile GetHighestBitrateVideoMediaFile(IEnumerable<MediaFile> mediaFiles, Guid? streamIdInclusionFilter)
        {
            return GetOrderedVideoMediaFiles(mediaFiles, streamIdInclusionFilter).LastOrDefault();
        }

        /// <summary>
        /// Returns the highest bitrate audio media file
        /// </summary>
        /// <param name="mediaFiles">The media files.</param>
        /// <returns></returns>
        public static MediaFile GetHighestBitrateAudioMediaFile(IEnumerable<MediaFile> mediaFiles)
        {
            return GetHighestBitrateAudioMediaFile(mediaFiles, null);
        }

        /// <summary>
        /// Returns the highest bitrate audio media file
        /// </summary>
        /// <param name="mediaFiles">The media files.</param>
        /// <returns></returns>
        public static MediaFile GetHighestBitrateAudioMediaFile(IEnumerable<MediaFile> mediaFiles, Guid? streamID)
        {
            return GetOrderedAudioMediaFiles(mediaFiles, streamID).LastOrDefault();
        }

        public static MediaFile GetNearestBitrateVideoMediaFile(IEnumerable<MediaFile> mediaFiles, double targetBitrate)
        {
            return GetNearestBitrateVideoMediaFile(mediaFiles, null, targetBitrate);
        }

        /// <summary>
        /// Yields lazily and keeps the first file seen for each (audio, video) bitrate pair. Later
        /// files with the same pair are logged and skipped. A missing track counts as null in the
        /// pair, so two video-only files at 800000 collide, but a video-only file and an
        /// audio+video file at the same video bitrate do not.
        /// </summary>
        public static IEnumerable<MediaFile> DeduplicateIdenticalBitrates(IEnumerable<MediaFile> mediaFiles)
        {
            ChkArg.IsNotNull(mediaFiles, nameof(mediaFiles));

            HashSet<(double? AudioBitrate, double? VidoBitrate)> bitrateMap = new HashSet<(double? AudioBitrate, double? VidoBitrate)>();

            foreach (MediaFile mediaFile in mediaFiles)
            {
                double? audioBitrate = null;
                double? videoBitrate = null;

                if (mediaFile.HasAudio)
                {
                    // A file with more than one audio or video track fails the check, because the
                    // key uses only the first track of each kind.
                    ChkArg.AreEqual(mediaFile.AudioContents.Count, 1, "Method only works with files with up to on audio track");
                    audioBitrate = mediaFile.AudioContents[0].Bitrate;
                }

                if (mediaFile.HasVideo)
                {
                    ChkArg.AreEqual(mediaFile.VideoContents.Count, 1, "Method only works with files with up to on video track");
                    videoBitrate = mediaFile.VideoContents[0].Bitrate;
                }

                if (!bitrateMap.Contains((audioBitrate, videoBitrate)))
                {
                    bitrateMap.Add((audioBitrate, videoBitrate));
                    yield return mediaFile;
                }
                else
                {
                    ApplicationLogger.LogSafe(EventDefinition.MediaFile_DuplicateDetected, mediaFile.Location, audioBitrate, videoBitrate);
                }
            }
        }

        /// <summary>
        /// Returns the video media file that has a bitrate nearest to our targetBitrate
        /// </summary>
        /// <param name="mediaFiles">The media files.</param>
        /// <param name="targetBitrate">The target bitrate.</param>
        public static MediaFile GetNearestBitrateVideoMediaFile(IEnumerable<MediaFile> mediaFiles, Guid? streamID, double targetBitrate)
        {
            MediaFile nearestBitrateFile = null;
            // Only a strictly smaller difference replaces the current best, so on a tie the
            // earlier file wins. For example, with a target of 1000, bitrates of 800 and 1200 both
            // differ by 200, and the first one is kept. If no file has a video bitrate, the result
            // is null.
            double nearestBitrateDifference = double.MaxValue;
            foreach (MediaFile mediaFile in GetValidMediaFiles(mediaFiles, streamID))
            {
                if (mediaFile.DetectionResult == DetectionResult.Valid && mediaFile.HasVideo && mediaFile.VideoContents.Count > 0)
                {
                    if (mediaFile.VideoContents[0].Bitrate != null)
                    {
                        // test if this media file bit rate is closer to our target than the previously stored closest firle
                        double fileBitrateDifference = Math.Abs(mediaFile.VideoContents[0].Bitrate.Value - targetBitrate);

                        if (fileBitrateDifference < nearestBitrateDifference)
                        {
                            nearestBitrateFile = mediaFile;
                            nearestBitrateDifference = fileBitrateDifference;
                        }
                    }
                }
            }

            return nearestBitrateFile;
        }
    }
}
