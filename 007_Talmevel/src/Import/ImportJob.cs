/*
 * Defines the serializable description of a media import job and the envelope that returns it from
 * an operation. ImportJob holds the job's identity, input and manifest locations, target, viewer
 * and edit formats, quality and encoder settings, progress and state, and a set of per-job
 * switches; it has no behavior of its own. ImportOperation pairs one ImportJob with an
 * OperationResult, so a caller gets the job back together with the outcome of the call that
 * produced it.
 */
using System;
using System.Runtime.Serialization;
using Talmevel.Shared;
using Talmevel.Data;
using Talmevel.WCFLib.Editor;
using Talmevel.Storage.ContentStore.Common;
using Talmevel.Server.Services;
using Talmevel.Media;

namespace Talmevel.Import
{
    [DataContract]
    public class ImportJob
    {
        [DataMember]
        public Guid	UserId { get; set; }

        [DataMember]
        public int JobId { get; set; }

        [DataMember]
        public double StartTime { get; set; }

        [DataMember]
        public string InputFile { get; set; }

        [DataMember]
        public string ManifestFile { get; set; }

        [DataMember]
        public string IngestLocation { get; set; }

        [DataMember]
        public StreamType StreamType { get; set; }

        [DataMember]
        public MediaFileType TargetFormat { get; set; }

        [DataMember]
        public MediaFileType ViewerFormat { get; set; }

        [DataMember]
        public MediaFileType EditMediaFileType { get; set; }

        /// <summary>
        /// Marked obsolete with the error flag set, so any code that reads or writes this property
        /// fails to build; it is still a data member, so it stays part of the serialized contract.
        /// </summary>
        [DataMember]
        [Obsolete("Member has been fully deprecated. Do not use.", true)]
        public MediaFileType EditMediaFileTypeLegacy { get; set; }

        [DataMember]
        public double Progress { get; set; }

        [DataMember]
        public JobState State { get; set; }

        [DataMember]
        public Guid EntityId { get; set; } // an ID that can be associated with whatever this job is doing

        [DataMember]
        public double Duration { get; set; }

        [DataMember]
        public string EditorOutputFileUrl { get; set; }

        [DataMember]
        public EventData[] Events { get; set; }

        [DataMember]
        public string ErrorMessage { get; set; }

        [DataMember]
        public Guid SessionPublicID { get; set; }

        [DataMember]
        public Guid DeliveryPublicID { get; set; }

        [DataMember]
        public ContentStoreArgumentsWithoutPassword UnisonUploadDirContentStoreArgs { get; set; }

        [DataMember]
        public MediaQualityLevels MediaQualityLevels { get; set; }

        [DataMember]
        public H264EncoderConfigurationSettings VideoEncodeQualitySettings { get; set; }

        [DataMember]
        public MediaQualityLevels EditMediaQualityLevels { get; set; }

        /// <summary>
        /// Declared as a public field rather than a property, like several members below; both
        /// forms take part in the data contract under their member names.
        /// </summary>
        [DataMember]
        public bool ShouldCacheUnisonSourceFiles;

        [DataMember]
        public bool AllowImportFastPath { get; set; }


        [DataMember]
        public bool ShouldCacheTrustedProviderUnisonSourceFiles { get; set; }

        [DataMember]
        public int VSPVideoBitrate;

        [DataMember]
        public string SourceFilename;

        /// <summary>
        /// IsRequired = false lets a payload that lacks this member still deserialize, leaving the
        /// value false.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool StartTimeIsRelative { get; set; }

        [DataMember]
        public double MaxDownscalingToCBRFactor;

        [DataMember]
        public bool UseFallbackMP4DecoderAndDemuxer;

        [DataMember]
        public bool UseNewAvcLookahead;

        [DataMember]
        public bool ForceWebmResolutionSanitization;

        [DataMember]
        public bool SanitizeAndRetryOnImportFailure;

        /// <summary>
        /// Nullable, so null stands for "no access point given", distinct from every enum value;
        /// UserAgentId below follows the same pattern.
        /// </summary>
        [DataMember]
        public UnisonAccessPoint? UnisonAccessPoint;

        [DataMember]
        public int? UserAgentId;

        [DataMember]
        public bool DetectAndFailProcessingOfPasswordProtectedPowerpoint;

        [DataMember]
        public ZoomFastPathMode ZoomV2DetectAndFastpathCompatibleContent;

        [DataMember]
        public string MediaImportFastpathConfigurationOverride;
    }

    [DataContract]
    public class ImportOperation
    {
        /// <summary>
        /// Leaves Result at the enum's zero value and Job null.
        /// </summary>
        public ImportOperation() {}

        /// <summary>
        /// Every job wrapped this way starts as a success; a failure has to be written into Result
        /// after construction.
        /// </summary>
        public ImportOperation(ImportJob job)
        {
            this.Result = OperationResult.Success;
            this.Job = job;
        }

        [DataMember]
        public OperationResult Result { get; set; }

        [DataMember]
        public ImportJob Job { get; set; }
    }
}
