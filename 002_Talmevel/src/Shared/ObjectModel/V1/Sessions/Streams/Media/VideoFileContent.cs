using System.Runtime.Serialization;

namespace Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media
{
  /// <summary>
  /// Video Media File Content
  /// </summary>
  [DataContract(IsReference = true)]
  public class VideoFileContent : MediaFileContent
  {
    #region Properties
    /// <summary>
    /// Gets or sets the video codec four CC.
    /// </summary>
    /// <value>
    /// The video codec four CC.
    /// </value>
    [DataMember]
    public uint? VideoCodecFourCC { get; set; }

    /// <summary>
    /// Gets or sets the height.
    /// </summary>
    /// <value>
    /// The height.
    /// </value>
    [DataMember]
    public int? Height { get; set; }

    /// <summary>
    /// Gets or sets the pixel aspect ratio X.
    /// </summary>
    /// <value>
    /// The pixel aspect ratio X.
    /// </value>
    [DataMember]
    public int? PixelAspectRatioX { get; set; }

    /// <summary>
    /// Gets or sets the pixel aspect ratio Y.
    /// </summary>
    /// <value>
    /// The pixel aspect ratio Y.
    /// </value>
    [DataMember]
    public int? PixelAspectRatioY { get; set; }

    /// <summary>
    /// Gets or sets the width.
    /// </summary>
    /// <value>
    /// The width.
    /// </value>
    [DataMember]
    public int? Width { get; set; }

    /// <summary>
    /// Create a shallow clone
    /// </summary>
    /// <returns></returns>
    public VideoFileContent ShallowClone()
    {
      // The clone shares its parent MediaFile reference with the source, so both copies point to
      // the same parent.
      return this.MemberwiseClone() as VideoFileContent;
    }

    #endregion
  }
}
