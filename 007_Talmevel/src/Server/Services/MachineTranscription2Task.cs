/*
 * Serializable task with no logic that names one stream of one session and carries the settings
 * for machine transcription: language, audio type, a quality level and three on/off switches.
 */
using Talmevel.Data;
using Talmevel.Shared;
using System;
using System.Runtime.Serialization;

namespace Talmevel.Server.Services
{
    [DataContract]
    public class MachineTranscription2Task : ServiceTask
    {
        [DataMember]
        public Guid SessionPublicID { get; set; }

        [DataMember]
        public Guid StreamPublicID { get; set; }

        /// <summary>
        /// A double, so a fractional length such as 12.5 seconds is kept without rounding.
        /// </summary>
        [DataMember]
        public double StreamSeconds { get; set; }

        [DataMember]
        public MachineTranscriptionLanguage Language { get; set; }

        /// <summary>
        /// Held as a byte, so the level can only range from 0 to 255.
        /// </summary>
        [DataMember]
        public byte QualityLevel { get; set; }

        [DataMember]
        public MachineTranscriptionAudioType AudioType { get; set; }

        [DataMember]
        public bool PromoteToCaptions { get; set; }

        [DataMember]
        public bool UseSentenceGrouping { get; set; }

        [DataMember]
        public bool EnableConfidence { get; set; }
    }
}
