using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    using Talmevel.Shared;

    /// <summary>
    /// Represents Machine Transcription task data
    ///
    /// This is supposed to represent the data involved in the Machine Transcription task
    /// </summary>
    [DataContract]
    public class MachineTranscription2TaskData
    {
        /// <summary>
        /// Guid defined by the database that is the unique identifier for a session
        /// </summary>
        [DataMember]
        private Guid _SessionPublicID;

        /// <summary>
        /// Guid defined by the database that is the unique identifier for a stream
        /// </summary>
        [DataMember]
        private Guid _StreamPublicID;

        /// <summary>
        /// UTC Duration of event to translate/transcribe in seconds
        /// </summary>
        [DataMember]
        private double _StreamSeconds;

        /// <summary>
        /// Enum of the language to translate/transcribe in
        /// </summary>
        [DataMember]
        private MachineTranscriptionLanguage _Language;

        /// <summary>
        /// Quality level of the task: 0 for default quality, 1 for high quality
        /// </summary>
        [DataMember]
        private byte _QualityLevel;

        /// <summary>
        /// The type of audio in the stream: 0 for interview, 1 for presentation
        /// </summary>
        [DataMember]
        private MachineTranscriptionAudioType _AudioType;

        /// <summary>
        /// True to promote to captions
        /// </summary>
        [DataMember]
        private bool _PromoteToCaptions;

        [DataMember]
        private Nullable<bool> _EnableConfidence;

        /// <summary>
        /// May be null after deserialization because the initializer does not run.
        /// </summary>
        [DataMember]
        private MachineTranscription2TaskDataExtendedProperties extendedProperties = new MachineTranscription2TaskDataExtendedProperties();
        public MachineTranscription2TaskDataExtendedProperties ExtendedProperties
        {
            get { return this.extendedProperties; }
            set { this.extendedProperties = value; }
        }

        /// <summary>
        /// Guid defined by the database that is the unique identifier for a session
        /// </summary>
        public Guid SessionPublicID
        {
            get { return this._SessionPublicID; }
            set { this._SessionPublicID = value; }
        }

        /// <summary>
        /// Guid defined by the database that is the unique identifier for a stream
        /// </summary>
        public Guid StreamPublicID
        {
            get { return this._StreamPublicID; }
            set { this._StreamPublicID = value; }
        }

        /// <summary>
        /// UTC Duration of event to translate/transcribe in seconds
        /// </summary>
        public double StreamSeconds
        {
            get { return this._StreamSeconds; }
            set { this._StreamSeconds = value; }
        }

        /// <summary>
        /// Enum of the language to translate/transcribe in
        /// </summary>
        public MachineTranscriptionLanguage Language
        {
            get { return this._Language; }
            set { this._Language = value; }
        }

        /// <summary>
        /// Quality level of the task: 0 for default quality, 1 for high quality
        /// </summary>
        public byte QualityLevel
        {
            get { return this._QualityLevel; }
            // A byte, so any value 0 to 255 is accepted even though only 0 and 1 are described.
            set { this._QualityLevel = value; }
        }

        /// <summary>
        /// The type of audio in the stream: 0 for interview, 1 for presentation
        /// </summary>
        public MachineTranscriptionAudioType AudioType
        {
            get { return this._AudioType; }
            set { this._AudioType = value; }
        }

        /// <summary>
        /// True to promote to captions
        /// </summary>
        public bool PromoteToCaptions
        {
            get { return this._PromoteToCaptions; }
            set { this._PromoteToCaptions = value; }
        }

        /// <summary>
        /// Null leaves the setting unspecified, which differs from an explicit false.
        /// </summary>
        public Nullable<bool> EnableConfidence
        {
            get { return this._EnableConfidence; }
            set { this._EnableConfidence = value; }
        }

        /// <summary>
        /// Empty extension contract, serialized with the task data.
        /// </summary>
        [DataContract]
        public class MachineTranscription2TaskDataExtendedProperties
        {
        }
    }
}
