using System;

namespace Talmevel.Media.Composition.MediaImport
{
    /// <summary>
    /// The fast-path outputs a media import may produce without a transcode; MediaImportCoreMetadata combines them
    /// (a Zoom import in ZoomFastPathMode.Enabled gets Mp4 and Hls).
    /// </summary>
    [Flags]
    public enum EnabledFastPathOutputs
    {
        None = 0,
        Mp4 = 1,
        Hls = 2,
    }
}
