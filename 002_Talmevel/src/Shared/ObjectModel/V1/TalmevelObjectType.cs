using System.Runtime.Serialization;

namespace Talmevel.Shared.ObjectModel.V1
{
    /// <summary>
    /// <see cref="T:Talmevel.Global.V1.TalmevelObject" /> type enumeration.
    /// </summary>
    [DataContract]
    public enum TalmevelObjectType
    {
        /// <summary>Prefix s_ instead of AudioFileContent_ to simplify path names</summary>
        [EnumMember]
        AudioFileContent,
        
        /// <summary>Caption object type</summary>
        [EnumMember]
        Caption,

        /// <summary>Comment object type</summary>
        [EnumMember]
        Comment,

        /// <summary>A reportable per-object creator contact information record, and the corrseponding index into existing CreatorInformations</summary>
        [EnumMember]
        CreatorInformation,

        /// <summary>Cut stream object type</summary>
        [EnumMember]
        Cut,

        /// <summary>FileLocation object type</summary>
        [EnumMember]
        FileLocation,

        /// <summary>Folder object type</summary>
        [EnumMember]
        Folder,

        /// <summary>Installation object type</summary>
        [EnumMember]
        Installation,

        /// <summary>Label object type</summary>
        [EnumMember]
        Label,

        /// <summary>Machine object type</summary>
        [EnumMember]
        Machine,

        /// <summary>MediaFile object type</summary>
        [EnumMember]
        MediaFile,

        /// <summary>MediaStream object type</summary>
        [EnumMember]
        MediaStream,

        /// <summary>Note object type</summary>
        [EnumMember]
        Note,

        /// <summary>Ocr object type</summary>
        [EnumMember]
        Ocr = 30,

        /// <summary>Pause object type</summary>
        [EnumMember]
        Pause = 13,

        /// <summary>PlaybackEffect object type</summary>
        [EnumMember]
        PlaybackEffect,

        /// <summary>Playback properties object type</summary>
        [EnumMember]
        PlaybackProperty,

        /// <summary>Presentation stream object type</summary>
        [EnumMember]
        PresentationStream,

        /// <summary>Project object type</summary>
        [EnumMember]
        Project,

        /// <summary>ProjectReference object type</summary>
        [EnumMember]
        ProjectReference,

        /// <summary>Session object type</summary>
        [EnumMember]
        Session,

        /// <summary>Slide object type</summary>
        [EnumMember]
        Slide,

        /// <summary>Slide change object type</summary>
        [EnumMember]
        SlideChange,

        /// <summary>Site object type</summary>
        [EnumMember]
        Site,

        /// <summary>SpeechToText object type</summary>
        [EnumMember]
        SpeechToText = 31,

        /// <summary>Structured tag instance object type</summary>
        [EnumMember]
        StructuredTag = 23,

        /// <summary>Test object type</summary>
        [EnumMember]
        TestObject,

        /// <summary>Transcript object type</summary>
        [EnumMember]
        Transcript,

        /// <summary>Url object type</summary>
        [EnumMember]
        Url = 27,

        /// <summary>User object type</summary>
        [EnumMember]
        User,

        /// <summary>VideoFileContent object type</summary>
        [EnumMember]
        VideoFileContent = 29,
    }
}
