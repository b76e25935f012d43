/*
 * Holds the serializable state and settings of a metadata extraction job: per-key last run times,
 * an optional cutoff date for overwriting entries, collected errors, OCR options and stream info.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Talmevel.Shared
{
    [DataContract]
    public class MetadataExtractionJobData
    {
        /// <summary>
        /// A const without DataMember is not serialized; SettingsVersion is the serialized version
        /// field.
        /// </summary>
        public const int HoodVersionNumber = 1;

        /// <summary>
        /// The properties have no initializers, so lists and dictionaries stay null until assigned.
        /// </summary>
        [DataMember]
        public Dictionary<string, DateTime> ModuleLastRunDate { get; set; }

        [DataMember]
        public DateTime? OverwriteEntriesBeforeDate { get; set; }

        [DataMember]
        public List<string> ErrorMessages { get; set; }

        [DataMember]
        public int SettingsVersion { get; set; }

        [DataMember]
        public bool RunOcr { get; set; }

        [DataMember]
        public string ImageMagickArgumentsForOCR { get; set; }

        [DataMember]
        public double ImageScaleFactorForOCR { get; set; }

        [DataMember]
        public bool EnableConfidenceThresholdForOCR { get; set; }

        [DataMember]
        public double ConfidenceThresholdForOCR { get; set; }

        [DataMember]
        public Talmevel.Server.Services.StreamInfo[] Streams { get; set; }
    }
}
