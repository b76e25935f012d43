using System.Runtime.Serialization;

namespace Talmevel.Shared.ObjectModel.V1
{
    /// <summary>
    /// This indicates the specific Talmevel object type.
    /// </summary>
    /// <remarks>This enum is only for enumeration, it should not be used in business logic.</remarks>
    [DataContract]
    public enum TalmevelObjectType
    {
        /// <summary>
        /// An object that represents the Talmevel Object AudioFileContentatory
        /// </summary>
        [EnumMember]
        AudioFileContent,

        /// <summary>
        /// An object that represents the Talmevel Object Captionatory
        /// </summary>
        [EnumMember]
        Caption,

        /// <summary>
        /// An object that represents the Talmevel Object Commentatory
        /// </summary>
        [EnumMember]
        Comment,

        /// <summary>
        /// An object that represents the Talmevel Object CreatorInformationatory
        /// </summary>
        [EnumMember]
        CreatorInformation,

        /// <summary>
        /// An object that represents the Talmevel Object Cutatory
        /// </summary>
        [EnumMember]
        Cut,

        /// <summary>
        /// An object that represents the Talmevel Object FileLocationatory
        /// </summary>
        [EnumMember]
        FileLocation,

        /// <summary>
        /// An object that represents the Talmevel Object Folderatory
        /// </summary>
        [EnumMember]
        Folder,

        /// <summary>
        /// An object that represents the Talmevel Object Installationatory
        /// </summary>
        [EnumMember]
        Installation,

        /// <summary>
        /// An object that represents the Talmevel Object Labelatory
        /// </summary>
        [EnumMember]
        Label,

        /// <summary>
        /// An object that represents the Talmevel Object Machineatory
        /// </summary>
        [EnumMember]
        Machine,

        /// <summary>
        /// An object that represents the Talmevel Object MediaFileatory
        /// </summary>
        [EnumMember]
        MediaFile,

        /// <summary>
        /// An object that represents the Talmevel Object MediaStreamatory
        /// </summary>
        [EnumMember]
        MediaStream,

        /// <summary>
        /// An object that represents the Talmevel Object Noteatory
        /// </summary>
        [EnumMember]
        Note,

        /// <summary>
        /// An object that represents the Talmevel Object Ocratory
        /// </summary>
        [EnumMember]
        Ocr = 30,

        /// <summary>
        /// An object that represents the Talmevel Object Pauseatory
        /// </summary>
        [EnumMember]
        Pause = 13,

        /// <summary>
        /// An object that represents the Talmevel Object PlaybackEffectatory
        /// </summary>
        [EnumMember]
        PlaybackEffect,

        /// <summary>
        /// An object that represents the Talmevel Object PlaybackPropertyatory
        /// </summary>
        [EnumMember]
        PlaybackProperty,

        /// <summary>
        /// An object that represents the Talmevel Object PresentationStreamatory
        /// </summary>
        [EnumMember]
        PresentationStream,

        /// <summary>
        /// An object that represents the Talmevel Object Projectatory
        /// </summary>
        [EnumMember]
        Project,
        /// <summary>
        /// An object that represents the Talmevel Object ProjectReferenceatory
        /// </summary>
        [EnumMember]
        ProjectReference,

        /// <summary>
        /// An object that represents the Talmevel Object Sessionatory
        /// </summary>
        [EnumMember]
        Session,

        /// <summary>
        /// An object that represents the Talmevel Object Slideatory
        /// </summary>
        [EnumMember]
        Slide,

        /// <summary>
        /// An object that represents the Talmevel Object SlideChangeatory
        /// </summary>
        [EnumMember]
        SlideChange,

        /// <summary>
        /// An object that represents the Talmevel Object Siteatory
        /// </summary>
        [EnumMember]
        Site,

        /// <summary>
        /// An object that represents the Talmevel Object SpeechToTextatory
        /// </summary>
        [EnumMember]
        SpeechToText = 31,

        /// <summary>
        /// An object that represents the Talmevel Object StructuredTagatory
        /// </summary>
        [EnumMember]
        StructuredTag = 23,
        /// <summary>
        /// An object that represents the Talmevel Object TestObjectatory
        /// </summary>
        [EnumMember]
        TestObject,
        /// <summary>
        /// An object that represents the Talmevel Object Transcriptatory
        /// </summary>
        [EnumMember]
        Transcript,

        /// <summary>
        /// A thumbnail event of a media stream. 26 is the value left free between Transcript and Url.
        /// </summary>
        [EnumMember]
        Thumbnail = 26,

        /// <summary>
        /// An object that represents the Talmevel Object Urlatory
        /// </summary>
        [EnumMember]
        Url = 27,

        /// <summary>
        /// An object that represents the Talmevel Object Useratory
        /// </summary>
        [EnumMember]
        User,

        /// <summary>
        /// An object that represents the Talmevel Object VideoFileContentatory
        /// </summary>
        [EnumMember]
        VideoFileContent,
        CustomId = 32,
    }
}
