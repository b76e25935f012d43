using System;
using System.Runtime.Serialization;
using Talmevel.Shared.ObjectModel.V1.TimedObjects;

namespace Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media
{
  /// <summary>
  /// Media File Content
  /// </summary>
  [DataContract(IsReference = true)]
  public abstract class MediaFileContent : RelativelyTimedObject
  {
    #region Properties

    /// <summary>
    /// Gets or sets the bitrate.
    /// </summary>
    /// <value>
    /// The bitrate.
    /// </value>
    [DataMember]
    public double? Bitrate { get; set; }

    /// <summary>
    /// Gets or sets the discontinuity count.
    /// </summary>
    /// <value>
    /// The discontinuity count.
    /// </value>
    [DataMember]
    public long? DiscontinuityCount { get; set; }

    /// <summary>
    /// Gets or sets the framerate.
    /// </summary>
    /// <value>
    /// The framerate.
    /// </value>
    [DataMember]
    public double? Framerate { get; set; }

    /// <summary>
    /// Gets or sets the framerate distribution.
    /// </summary>
    /// <value>
    /// The framerate distribution.
    /// </value>
    [DataMember]
    public double? FramerateDistribution { get; set; }

    /// <summary>
    /// Gets or sets the invalid frame count.
    /// </summary>
    /// <value>
    /// The invalid frame count.
    /// </value>
    [DataMember]
    public long? InvalidFrameCount { get; set; }

    /// <summary>
    /// Parent MediaFile
    /// </summary>
    [DataMember]
    public MediaFile MediaFile { get; set; }

    /// <summary>
    /// Gets or sets the overlapping frame count.
    /// </summary>
    /// <value>
    /// The overlapping frame count.
    /// </value>
    [DataMember]
    public long? OverlappingFrameCount { get; set; }

    /// <summary>
    /// Gets or sets the total frame count.
    /// </summary>
    /// <value>
    /// The total frame count.
    /// </value>
    [DataMember]
    public long? TotalFrames { get; set; }

    /// <summary>
    /// Gets or sets the type.
    /// </summary>
    /// <value>
    /// The type.
    /// </value>
    [DataMember]
    public MediaType Type { get; set; }

    #endregion Properties
  }
}
