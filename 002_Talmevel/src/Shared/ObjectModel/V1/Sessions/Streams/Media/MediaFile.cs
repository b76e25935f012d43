using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Talmevel.Shared.ObjectModel.V1.TimedObjects;
using Talmevel.Shared.Utility.V1.Helpers;
using Talmevel.Shared.Utility.V1.Math;

namespace Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media
{
  /// <summary>
  /// Encapsulates the basic <see cref="Media"/> for a real MP4 file
  /// </summary>
  [DataContract(IsReference = true)]
  public class MediaFile : TalmevelObject
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="MediaFile"/> class.
    /// </summary>
    public MediaFile()
    {
      // DetectionResult starts as Unknown, so a new file is not a valid media file until detection
      // sets it to Valid, and IsValidMediaFile stays false until then.
      this.DetectionResult = DetectionResult.Unknown;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="MediaFile"/> class with the given file location.
    /// </summary>
    public MediaFile(string location)
      : this()
    {
      // The location is not parsed here; StreamId parses it later and throws if its prefix is not
      // a GUID.
      this.Location = location;
    }

    /// <summary>
    /// Creates one with common initial values
    /// </summary>
    /// <param name="sourceFile"></param>
    /// <returns></returns>
    public static MediaFile CreateMediaFileNoDetectionResults(string sourceFile)
    {
      // This leaves both content lists null, so HasAudio and HasVideo return false, and any loop
      // over AudioContents or VideoContents on this object will throw. Id is Guid.Empty.
      return new MediaFile
      {
        ContainerType = ContainerType.MP4,
        Location = sourceFile,
        AudioContents = null,
        DetectionResult = DetectionResult.Unknown,
        MediaStream = null,
        VideoContents = null,
        Id = Guid.Empty,
      };
    }

    #endregion Constructors

    #region Properties
    /// <summary>
    /// Gets the audio contents.
    /// </summary>
    [DataMember]
    public IList<AudioFileContent> AudioContents { get; set; }

    /// <summary>
    /// Gets or sets the type of the container.
    /// </summary>
    /// <value>The type of the container.</value>
    [DataMember]
    public ContainerType ContainerType { get; set; }

    /// <summary>
    /// Gets or sets the detection result.
    /// </summary>
    /// <value>
    /// The detection result.
    /// </value>
    [DataMember]
    public DetectionResult DetectionResult { get; set; }

    /// <summary>
    /// Gets or sets the file location.
    /// </summary>
    [DataMember]
    public string Location { get; set; }

    /// <summary>
    /// Gets or sets the media stream.
    /// </summary>
    [DataMember]
    public MediaStream MediaStream { get; set; }

    /// <summary>
    /// Gets the video contents.
    /// </summary>
    [DataMember]
    public IList<VideoFileContent> VideoContents { get; set; }

    /// <summary>
    /// Gets Guid identifier of the stream (MediaFile.MediaStream.Id - the id of the session which uploaded the file)
    /// </summary>
    public Guid StreamId
    {
      // This is derived from Location on every read, not stored or serialized. A null Location
      // fails the argument check, and a prefix that is not a GUID throws.
      get
      {
        return GetStreamIdFromFilename(this.Location);
      }
    }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Returns the shortest track duration 
    /// </summary>
    /// <returns></returns>
    public TimeSpan GetShortestTrackDuration()
    {
      // The flag makes the first track found become the starting minimum. Without it the zero
      // starting value would always win. With video tracks of 60s and 58s and an audio track of
      // 59s the result is 58s.
      bool bFound = false;
      TimeSpan shortestTrackDuration = TimeSpan.Zero;
      // Files not marked Valid return TimeSpan.Zero without looking at the tracks. This is also
      // the result for a Valid file that has no tracks.
      if (this.DetectionResult == DetectionResult.Valid)
      {
        // On a Valid file both content lists must be non-null here; a null list throws.
        foreach (var content in this.VideoContents)
        {
          if (!bFound || content.Duration <= shortestTrackDuration)
          {
            bFound = true;
            shortestTrackDuration = content.Duration;
          }
        }

        foreach (var content in this.AudioContents)
        {
          if (!bFound || content.Duration <= shortestTrackDuration)
          {
            bFound = true;
            shortestTrackDuration = content.Duration;
          }
        }
      }

      return shortestTrackDuration;
    }

    /// <summary>
    /// Determines whether this instance has audio.
    /// </summary>
    /// <returns>
    /// <c>true</c> if this instance has audio; otherwise, <c>false</c>.
    /// </returns>
    public bool HasAudio
    {
      get
      {
        // A null list and an empty list both count as having no audio.
        return ((this.AudioContents != null) && (this.AudioContents.Count > 0));
      }
    }

    /// <summary>
    /// Determines whether this instance has video.
    /// </summary>
    /// <returns>
    /// <c>true</c> if this instance has video; otherwise, <c>false</c>.
    /// </returns>
    public bool HasVideo
    {
      get
      {
        // A null list and an empty list both count as having no video.
        return ((this.VideoContents != null) && (this.VideoContents.Count > 0));
      }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is valid media file.
    /// </summary>
    /// <value><c>true</c> if this instance is valid media file; otherwise, <c>false</c>.</value>
    public bool IsValidMediaFile
    {
      get
      {
        // Both checks must pass: a missing location means no file can be resolved, even if
        // detection says Valid.
        return (!string.IsNullOrEmpty(this.Location) && (this.DetectionResult == DetectionResult.Valid));
      }
    }

    /// <summary>
    /// Gets the stream id from the filename. (This could be the file name on disk or the filename from the ContentMediaFile row.)
    /// </summary>
    /// <param name="filename">The filename.</param>
    /// <returns></returns>
    public static Guid GetStreamIdFromFilename(string filename)
    {
      // The filename must not be null. Its prefix, without the path, must parse as a GUID or this
      // method throws.
      ChkArg.IsNotNull(filename, "filename");
      string guidString = MediaTypesHelper.GetFilenamePrefixWithoutPath(filename);
      ChkExpect.IsNotNull(guidString, "guidString");
      Guid guid;
      // TryParse accepts the standard GUID text forms. Any other prefix gives an exception whose
      // message includes both the prefix and the full filename.
      if (!Guid.TryParse(guidString, out guid))
      {
        throw new Exception("Failed to parse guid from filename prefix " + guidString + " from original filename " + filename);
      }

      return guid;
    }

    /// <summary>
    /// Gets all of the media files that reference a particular streamId.
    /// </summary>
    /// <param name="streamId">The stream ID to filter the list by</param>
    /// <param name="mediaFiles">The list of media files to filter</param>
    /// <returns></returns>
    public static IEnumerable<MediaFile> GetAllMediaFilesForStream(IEnumerable<MediaFile> mediaFiles, Guid streamId)
    {
      // The filter is lazy, so any parse exception appears only when the result is enumerated.
      return mediaFiles.Where((mediaFile) =>
        {
          // Valid files that have a linked stream are matched by the stream's Id. Every other file
          // falls back to parsing its location. An invalid file whose name has no GUID prefix will
          // throw instead of being skipped.
          if (mediaFile.IsValidMediaFile && mediaFile.MediaStream != null)
          {
            return mediaFile.MediaStream.Id == streamId;
          }
          else
          {
            return MediaFile.GetStreamIdFromFilename(mediaFile.Location) == streamId;
          }
        });
    }

    /// <summary>
    /// Gets all of the valid(Will not return INVALID or UNKNOWN media files) media files that reference a particular streamId or if streamId is null it gets all the valid media files.
    /// </summary>
    /// <param name="streamID">The stream ID to filter the list by</param>
    /// <param name="mediaFiles">The list of media files to filter</param>
    /// <returns></returns>
    public static IEnumerable<MediaFile> GetValidMediaFiles(IEnumerable<MediaFile> mediaFiles, Guid? streamID)
    {
      IEnumerable<MediaFile> validMFs = null;

      // With a stream id, files are matched to that stream and then kept only if Valid. Without
      // one, only Valid files are returned.
      if (streamID != null)
      {
        validMFs = GetAllMediaFilesForStream(mediaFiles, streamID.Value).Where((mediafile) => (mediafile.DetectionResult == DetectionResult.Valid));
      }
      else
      {
        validMFs = mediaFiles.Where((mediafile) => (mediafile.DetectionResult == DetectionResult.Valid));
      }

      // Any() runs the lazy filter once to test for emptiness. A non-empty result is returned
      // still lazy and is run again by the caller. An empty result becomes a new empty list, so
      // callers never get null.
      if (validMFs == null || !validMFs.Any())
      {
        validMFs = new List<MediaFile>();
      }

      return validMFs;
    }

    /// <summary>
    /// Gets the ordered list of video media files(lowest quality to highest quality) given the streamId and the list of media files 
    /// </summary>
    /// <param name="mediaFiles">The list of media files to find the delivery assets from</param>
    /// <param name="streamID">The stream ID to filter the list by</param>
    /// <returns>Ordered list of video media files(lowest quality to highest quality)</returns>
    public static IEnumerable<MediaFile> GetOrderedVideoMediaFiles(IEnumerable<MediaFile> mediaFiles, Guid? streamID)
    {
      // The Valid check is repeated here as well. Only the first video track's bitrate is used for ordering, and files
      // without it are dropped so the sort cannot hit a null.
      List<MediaFile> videoMediaFiles = GetValidMediaFiles(mediaFiles, streamID).Where((mediafile) =>
                                                                                        mediafile.DetectionResult == DetectionResult.Valid
                                                                                        && mediafile.HasVideo
                                                                                        && mediafile.VideoContents.Count > 0
                                                                                        && mediafile.VideoContents[0].Bitrate.HasValue).ToList();

      // The list is sorted ascending by first-track bitrate. List.Sort is not stable, so files
      // with equal bitrates may come out in any order.
      videoMediaFiles.Sort((mediaFile1, mediaFile2) => (mediaFile1.VideoContents[0].Bitrate.Value.CompareTo(mediaFile2.VideoContents[0].Bitrate.Value)));

      return videoMediaFiles;
    }

    /// <summary>
    /// Gets the ordered list of Audio media files(lowest quality to highest quality) given the streamId and the list of media files
    /// </summary>
    /// <param name="mediaFiles">The list of media files to find the delivery assets from</param>
    /// <param name="streamID">The stream ID to filter the list by</param>
    /// <returns>Ordered list of Audio media files(lowest quality to highest quality)</returns>
    public static IEnumerable<MediaFile> GetOrderedAudioMediaFiles(IEnumerable<MediaFile> mediaFiles, Guid? streamID)
    {
      // There is no Valid check here, unlike the video path; GetValidMediaFiles already returns
      // only Valid files.
      List<MediaFile> audioMediaFiles = GetValidMediaFiles(mediaFiles, streamID).Where((mediafile) =>
                                                                                        mediafile.HasAudio
                                                                                        && mediafile.AudioContents.Count > 0
                                                                                        && mediafile.AudioContents[0].Bitrate.HasValue).ToList();

      // The list is sorted ascending by the first audio track's bitrate. Equal bitrates keep no
      // fixed order.
      audioMediaFiles.Sort((mediaFile1, mediaFile2) => (mediaFile1.AudioContents[0].Bitrate.Value.CompareTo(mediaFile2.AudioContents[0].Bitrate.Value)));

      return audioMediaFiles;
    }

    /// <summary>
    /// Gets the highest bitrate video media file from the given Media file list.
    /// </summary>
    /// <param name="mediaFiles">The media files.</param>
    /// <param name="streamID">The stream ID</param>
    /// <returns></returns>
    public static MediaFile GetHighestBitrateVideoMediaFile(IEnumerable<MediaFile> mediaFiles, Guid? streamID)
    {
      // The list is ascending, so the last entry has the highest bitrate. The result is null when
      // no file qualifies.
      return GetOrderedVideoMediaFiles(mediaFiles, streamID).LastOrDefault();
    }

    /// <summary>
    /// Gets the highest bitrate audio media files from the given Media file list.
    /// </summary>
    /// <param name="mediaFiles">The media files.</param>
    /// <param name="streamID">The stream ID</param>
    /// <returns></returns>
    public static MediaFile GetHighestBitrateAudioMediaFile(IEnumerable<MediaFile> mediaFiles, Guid? streamID)
    {
      // The list is ascending, so the last entry has the highest audio bitrate. The result is null
      // when no file qualifies.
      return GetOrderedAudioMediaFiles(mediaFiles, streamID).LastOrDefault();
    }

    /// <summary>
    /// Finds the media file whose overall video content target bitrate is closest to the overall 
    /// bitrate target that was passed in. Used in filtering video content for desktop delivery.
    /// </summary>
    /// <param name="mediaFiles">The media files with video contents to search.</param>
    /// <param name="streamID">The stream ID</param>
    /// <param name="targetBitrate">The target bitrate we want to get close to.</param>
    /// <returns>The closest matching media file, or null if there was none.</returns>
    public static MediaFile GetNearestBitrateVideoMediaFile(IEnumerable<MediaFile> mediaFiles, Guid? streamID, double targetBitrate)
    {
      MediaFile closestMediaFile = null;
      // Any real difference is smaller than MaxValue, so the first usable file is always taken
      // first.
      double closestBitrateDiff = double.MaxValue;
      foreach (MediaFile mediaFile in GetValidMediaFiles(mediaFiles, streamID))
      {
        // This repeats the Valid check because filtering by stream id alone does not guarantee it.
        if ((mediaFile.DetectionResult != DetectionResult.Valid) ||
          (!mediaFile.HasVideo) ||
          (mediaFile.VideoContents.Count == 0))
        {
          // Skip it
          continue;
        }

        if (mediaFile.VideoContents[0].Bitrate == null)
        {
          // We can't use this one
          continue;
        }


        // The difference is absolute, so lower and higher bitrates are treated the same. For a
        // target of 1000, files at 800 and 1300 give 200 and 300, and 800 wins.
        double bitrateDiff = Math.Abs(mediaFile.VideoContents[0].Bitrate.Value - targetBitrate);
        // The strict less-than means that on a tie the earlier file in the input order is kept.
        if (bitrateDiff < closestBitrateDiff)
        {
          closestMediaFile = mediaFile;
          closestBitrateDiff = bitrateDiff;
        }
      }

      return closestMediaFile;
    }
    #endregion Methods
  }
}
