/*
 * Pairs two Ffmpeg versions, one for encoding and one named TalmevelVersion, and serializes both
 * as data members. JSON writes the enums by name. Two shared presets are exposed, and value
 * equality compares both versions.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Talmevel.Common.Media
{
  [DataContract]
  public class FfmpegConfig : IEquatable<FfmpegConfig>
  {
    /// <summary>
    /// Default uses different versions for encoding and Talmevel work, while Experimental uses one
    /// version for both.
    /// </summary>
    public static FfmpegConfig Default { get; } = new FfmpegConfig(FfmpegVersion.Standard4_2_2, FfmpegVersion.Talmevel4_3_2);
    public static FfmpegConfig Experimental { get; } = new FfmpegConfig(FfmpegVersion.Talmevel4_4_1, FfmpegVersion.Talmevel4_4_1);

    /// <summary>
    /// StringEnumConverter writes the enum member name instead of its number, so renaming a member
    /// changes the JSON that is produced and read.
    /// </summary>
    [DataMember]
    [JsonConverter(typeof(StringEnumConverter))]
    public FfmpegVersion EncodingVersion { get; }

    [DataMember]
    [JsonConverter(typeof(StringEnumConverter))]
    public FfmpegVersion TalmevelVersion { get; }

    /// <summary>
    /// No validation is done: any pair is accepted, including the same version in both roles.
    /// </summary>
    public FfmpegConfig(FfmpegVersion encodingVersion, FfmpegVersion talmevelVersion)
    {
      EncodingVersion = encodingVersion;
      TalmevelVersion = talmevelVersion;
    }

    public override string ToString()
    {
      // For Default this gives "FfmpegConfig: (EncodingVersion:Standard4_2_2,
      // TalmevelVersion:Talmevel4_3_2)".
      return $"{nameof(FfmpegConfig)}: ({nameof(EncodingVersion)}:{EncodingVersion}, {nameof(TalmevelVersion)}:{TalmevelVersion})";
    }

    /// <inheritdoc />
    public bool Equals(FfmpegConfig rhs)
      => rhs != null && rhs.EncodingVersion == EncodingVersion && rhs.TalmevelVersion == TalmevelVersion;
  }
}
