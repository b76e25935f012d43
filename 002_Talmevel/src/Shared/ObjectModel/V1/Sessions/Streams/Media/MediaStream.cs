using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media
{
  /// <summary>
  /// Basic functionality for a real MP4 file
  /// </summary>
  [DataContract(IsReference = true)]
  public class MediaStream : Stream
  {
    #region Properties
    /// <summary>
    /// Gets or sets the media files.
    /// </summary>
    [DataMember]
    public IList<MediaFile> MediaFiles { get; set; }

    /// <summary>
    /// Gets or sets the container type that should be used when creating MediaFiles that do not contain explicit container types.
    /// </summary>
    [DataMember]
    public ContainerType MediaFilesDefaultContainerType { get; set; }

    /// <summary>
    /// Gets or sets the stream type.
    /// </summary>
    [DataMember]
    public StreamType StreamType { get; set; }

    /// <summary>
    /// Gets or sets the mediaFileContainerType for media files
    /// </summary>
    [DataMember]
    public ContainerType? EditMediaFileContainerType { get; set; }

    /// <summary>
    /// Gets or sets the mediaFileContainerType for legacy media files - may differ from normal edit media files
    /// </summary>
    [DataMember]
    public ContainerType? EditMediaFileLegacyContainerType { get; set; }

    #endregion Properties

    /// <summary>
    /// Gets a value indicating whether this instance is primary.
    /// </summary>
    /// <value><c>true</c> if this instance is primary; otherwise, <c>false</c>.</value>
    public bool IsPrimary
    {
      get
      {
        // The value is derived from StreamType and is not serialized.
        return this.StreamType == ObjectModel.V1.Sessions.Streams.StreamType.Primary;
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is valid.
    /// </summary>
    /// <value><c>true</c> if this instance is valid; otherwise, <c>false</c>.</value>
    [DataMember]
    public bool IsValid { get; set; }

    /// <summary>
    /// Checks the for smallest duration of the Media files and we believe that the smallest duration is the duration of the session if the duration > 2 or duration == 0.
    /// </summary> 
    public void RepairStreamDuration()
    {
      // 2 seconds
      long DurationTolerance = new TimeSpan(0, 0, 2).Ticks;
      // The stream's current duration is compared against the shortest track duration found below.
      TimeSpan streamDuration = this.Duration;

      // If no file is Valid, the duration is reset to zero. MediaFiles must be non-null here.
      if (this.MediaFiles.Any(mediaFile => mediaFile.DetectionResult == ObjectModel.V1.Sessions.Streams.Media.DetectionResult.Valid))
      {
        // A zero or negative existing duration is always replaced when a usable track duration is
        // found.
        bool hasQuestionableExistingDuration = (streamDuration <= TimeSpan.Zero);

        TimeSpan smallestDuration = TimeSpan.MaxValue;

        // Find the lengths of the media files that constitute the basis for the current stream length

        foreach (MediaFile mediaFile in this.MediaFiles)
        {
          // This walks every file, not only the Valid ones, so each file must have non-null
          // content lists or this loop throws.
          foreach (MediaFileContent audioContent in mediaFile.AudioContents)
          {
            smallestDuration = (audioContent.Duration < smallestDuration) ? audioContent.Duration : smallestDuration;
          }

          foreach (MediaFileContent videoContent in mediaFile.VideoContents)
          {
            smallestDuration = (videoContent.Duration < smallestDuration) ? videoContent.Duration : smallestDuration;
          }
        }

        // A replacement needs a positive track duration, and either a questionable current value
        // or a gap of at least 2 seconds. For example, a current value of 100s with a shortest
        // track of 97s becomes 97s, while 98.5s is kept.
        if (smallestDuration != TimeSpan.MaxValue && smallestDuration > TimeSpan.Zero && (hasQuestionableExistingDuration || Math.Abs(streamDuration.Ticks - smallestDuration.Ticks) >= DurationTolerance))
        {
          this.Duration = smallestDuration;
          return;
        }
      }
      else
      {
        // With no Valid file there is nothing to measure, so the duration is forced to zero.
        this.Duration = TimeSpan.FromSeconds(0);
      }
    }
  }
}
