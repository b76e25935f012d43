namespace Talmevel.MeetingImport.Lib.Models
{
    /// <summary>
    /// File type, where files contain session metadata and are associated with
    /// a Zoom recording
    /// </summary>
    public enum ZoomFileType
    {
        //////////////////////////////////////////////////////////////////////////
        // Values are part of API and cannot be edited. Refer to docs for info.
        // https://marketplace.zoom.us/docs/api-reference/webhook-reference#recordingcompleted
        //////////////////////////////////////////////////////////////////////////
        Unknown,
        /// <summary>
        /// Unknown (0) stays first so that unset or unmapped file types default to it.
        /// </summary>
        PrimaryStream,
        SecondaryStream,
        Transcript,
        Timeline,
        ChatContents
    }
}
