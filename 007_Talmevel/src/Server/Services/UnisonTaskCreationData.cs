/*
 * Builds the creation data for Unison tasks through static factories that all funnel into one
 * private constructor, split by access point. CreateSlideUploadData and both CreateMediaUploadData
 * overloads expect an access point other than Zoom, Webex or Teams, while both
 * CreateZoomWebexImportData overloads expect one of those three. Media and import factories also
 * expect a Primary or Secondary stream type; their bool overloads map isPrimary to that type and
 * delegate. The constructor fills the data members, and the access point also drives the fastpath
 * flag and the IsTrustedProvider and IsSessionImport checks.
 */
using System;
using System.Runtime.Serialization;

using Talmevel.Common;
using Talmevel.Data;
using UnisonAccessPointKind = Talmevel.Server.Services.UnisonAccessPoint;

namespace Talmevel.Server.Services
{
    /// <summary>
    /// IsReference makes data contract serialization keep object identity, so a reference met twice
    /// in a graph is written once and restored as one object.
    /// </summary>
    [DataContract(IsReference = true)]
    public class UnisonTaskCreationData : ServiceTaskCreationData
    {
        /// <summary>
        /// Parameterless ctor.  Provided only to allow checked-in golden run for Labs tests
        /// </summary>
        [Obsolete("Do not use, this only exists for Talmevel.Labs test purposes", true)]
        public UnisonTaskCreationData(bool taskTypeRemappingSupported)
            : base(0, taskTypeRemappingSupported)
        {
        }

        /// <summary>
        /// Private, so outside code reaches it only through the factories, which run the access
        /// point and stream type checks first. The session public ID is kept only in
        /// SessionPublicId; the base receives just the affiliation and the remapping flag.
        /// </summary>
        private UnisonTaskCreationData(
            Guid sessionPublicId,
            int affiliationId,
            bool taskTypeRemappingSupported,
            StreamType streamType,
            string sourceFilename,
            string sourceFileObjectKey,
            string manifestObjectKey,
            Guid? streamPublicId,
            int uploadContentStoreId,
            UnisonAccessPoint unisonAccessPoint,
            Guid userId,
            double startTime)
            : base(affiliationId, taskTypeRemappingSupported)
        {
            this.StartTime = startTime;
            this.StreamType = streamType;
            this.SourceFilename = sourceFilename;
            this.UserID = userId;
            this.UploadContentStoreId = uploadContentStoreId;
            this.UnisonAccessPoint = unisonAccessPoint;
            this.SessionPublicId = sessionPublicId;
            // The sourceFileObjectKey argument is stored under the differently named
            // ImportingFileObjectKey property.
            this.ImportingFileObjectKey = sourceFileObjectKey;
            this.StreamPublicId = streamPublicId;
            this.ManifestObjectKey = manifestObjectKey;
            // Computed once here: MSODFast gives true, any other access point false. Unlike
            // IsTrustedProvider it is a stored member, so it does not follow a later change to
            // UnisonAccessPoint.
            this.AllowTrustedRecorderFastpath = unisonAccessPoint == UnisonAccessPointKind.MSODFast;
        }

        /// <summary>
        /// Builds data for a slide deck upload: stream type SlideDeck, start time 0, empty manifest
        /// key and remapping off, with the event target's public ID stored as StreamPublicId. The
        /// upload ID and user agent are set through an object initializer after the constructor
        /// runs.
        /// </summary>
        public static UnisonTaskCreationData CreateSlideUploadData(
            Guid sessionPublicId,
            int affiliationId,
            string sourceFilename,
            string sourceFileObjectKey,
            Guid? eventTargetPublicId,
            int uploadContentStoreId,
            UnisonAccessPoint unisonAccessPoint,
            Guid userId,
            Guid uploadPublicId,
            int? userAgentId)
        {
            // Expects an upload-style access point; Zoom, Webex and Teams belong to
            // CreateZoomWebexImportData.
            ChkExpect.IsTrue(unisonAccessPoint != UnisonAccessPointKind.Zoom
                && unisonAccessPoint != UnisonAccessPointKind.Webex
                && unisonAccessPoint != UnisonAccessPointKind.Teams,
                "Zoom, Webex and Teams access points must use the CreateUCCreationData method");

            return new UnisonTaskCreationData(
                sessionPublicId: sessionPublicId,
                affiliationId: affiliationId,
                taskTypeRemappingSupported: false,
                streamType: StreamType.SlideDeck,
                sourceFilename: sourceFilename,
                sourceFileObjectKey: sourceFileObjectKey,
                manifestObjectKey: string.Empty,
                streamPublicId: eventTargetPublicId,
                uploadContentStoreId: uploadContentStoreId,
                unisonAccessPoint: unisonAccessPoint,
                userId: userId,
                startTime: 0)
            {
                UploadPublicId = uploadPublicId,
                UserAgentId = userAgentId
            };
        }

        /// <summary>
        /// Chooses the stream type from isPrimary, so true gives Primary and false gives Secondary,
        /// then hands every other argument unchanged to the StreamType overload.
        /// </summary>
        public static UnisonTaskCreationData CreateMediaUploadData(
            Guid sessionPublicId,
            int affiliationId,
            bool taskTypeRemappingSupported,
            bool isPrimary,
            string sourceFilename,
            string sourceFileObjectKey,
            string manifestObjectKey,
            Guid? streamPublicId,
            int uploadContentStoreId,
            UnisonAccessPoint unisonAccessPoint,
            Guid userId,
            double startTime,
            Guid uploadPublicId,
            int? userAgentId)
        {
            // Same access point check as the StreamType overload, which runs it again after this
            // delegation.
            ChkExpect.IsTrue(unisonAccessPoint != UnisonAccessPointKind.Zoom
                && unisonAccessPoint != UnisonAccessPointKind.Webex
                && unisonAccessPoint != UnisonAccessPointKind.Teams,
                "Zoom, Webex and Teams access points must use the CreateUCCreationData method");

            return CreateMediaUploadData(
                sessionPublicId: sessionPublicId,
                affiliationId: affiliationId,
                taskTypeRemappingSupported: taskTypeRemappingSupported,
                streamType: isPrimary ? StreamType.Primary : StreamType.Secondary,
                sourceFilename: sourceFilename,
                sourceFileObjectKey: sourceFileObjectKey,
                manifestObjectKey: manifestObjectKey,
                streamPublicId: streamPublicId,
                uploadContentStoreId: uploadContentStoreId,
                unisonAccessPoint: unisonAccessPoint,
                userId: userId,
                startTime: startTime,
                uploadPublicId: uploadPublicId,
                userAgentId: userAgentId);
        }

        /// <summary>
        /// Builds data for a primary or secondary media upload, keeping the caller's manifest key,
        /// start time and remapping flag.
        /// </summary>
        public static UnisonTaskCreationData CreateMediaUploadData(
            Guid sessionPublicId,
            int affiliationId,
            bool taskTypeRemappingSupported,
            StreamType streamType,
            string sourceFilename,
            string sourceFileObjectKey,
            string manifestObjectKey,
            Guid? streamPublicId,
            int uploadContentStoreId,
            UnisonAccessPoint unisonAccessPoint,
            Guid userId,
            double startTime,
            Guid uploadPublicId,
            int? userAgentId)
        {
            // Only Primary and Secondary pass; a slide deck goes through CreateSlideUploadData
            // instead.
            ChkExpect.IsTrue(
                streamType == StreamType.Primary
                || streamType == StreamType.Secondary,
                $"Unexpected stream type{streamType}");

            ChkExpect.IsTrue(unisonAccessPoint != UnisonAccessPointKind.Zoom
                && unisonAccessPoint != UnisonAccessPointKind.Webex
                && unisonAccessPoint != UnisonAccessPointKind.Teams,
                "Zoom, Webex and Teams access points must use the CreateUCCreationData method");

            // UploadPublicId and UserAgentId are not constructor parameters, so the initializer
            // sets them; without it both would stay null.
            return new UnisonTaskCreationData(
                sessionPublicId: sessionPublicId,
                affiliationId: affiliationId,
                taskTypeRemappingSupported: taskTypeRemappingSupported,
                streamType: streamType,
                sourceFilename: sourceFilename,
                sourceFileObjectKey: sourceFileObjectKey,
                manifestObjectKey: manifestObjectKey,
                streamPublicId: streamPublicId,
                uploadContentStoreId: uploadContentStoreId,
                unisonAccessPoint: unisonAccessPoint,
                userId: userId,
                startTime: startTime)
            {
                UploadPublicId = uploadPublicId,
                UserAgentId = userAgentId
            };
        }

        /// <summary>
        /// Maps isPrimary to Primary or Secondary and delegates positionally to the StreamType
        /// overload, where the access point is checked.
        /// </summary>
        public static UnisonTaskCreationData CreateZoomWebexImportData(
            int sessionId,
            Guid sessionPublicId,
            int affiliationId,
            bool isPrimary,
            string sourceFilename,
            string sourceFileObjectKey,
            Guid streamPublicId,
            int uploadContentStoreId,
            UnisonAccessPoint unisonAccessPoint,
            Guid userId,
            double startTime)
        {
            return CreateZoomWebexImportData(
                sessionId,
                sessionPublicId,
                affiliationId,
                isPrimary ? StreamType.Primary : StreamType.Secondary,
                sourceFilename,
                sourceFileObjectKey,
                streamPublicId,
                uploadContentStoreId,
                unisonAccessPoint,
                userId,
                startTime);
        }

        /// <summary>
        /// Builds data for a Zoom, Webex or Teams import. Remapping is always on and the manifest
        /// key empty, and no upload ID or user agent is set, so those members stay null. The
        /// streamPublicId argument is a non-nullable Guid here.
        /// </summary>
        public static UnisonTaskCreationData CreateZoomWebexImportData(
            int sessionId,
            Guid sessionPublicId,
            int affiliationId,
            StreamType streamType,
            string sourceFilename,
            string sourceFileObjectKey,
            Guid streamPublicId,
            int uploadContentStoreId,
            UnisonAccessPoint unisonAccessPoint,
            Guid userId,
            double startTime)
        {
            // Same stream type rule as the media upload overload: Primary or Secondary only.
            ChkExpect.IsTrue(
                streamType == StreamType.Primary
                || streamType == StreamType.Secondary,
                $"Unexpected stream type{streamType}");

            // The reverse of the upload check: the access point must be Zoom, Webex or Teams.
            ChkExpect.IsTrue(unisonAccessPoint == UnisonAccessPointKind.Zoom
                || unisonAccessPoint == UnisonAccessPointKind.Webex
                || unisonAccessPoint == UnisonAccessPointKind.Teams,
                "Upload based access points must use the CreateUploadCreationData method");

            return new UnisonTaskCreationData(
                sessionPublicId: sessionPublicId,
                affiliationId: affiliationId,
                taskTypeRemappingSupported: true,
                streamType: streamType,
                sourceFilename: sourceFilename,
                sourceFileObjectKey: sourceFileObjectKey,
                manifestObjectKey: string.Empty,
                streamPublicId: streamPublicId,
                uploadContentStoreId: uploadContentStoreId,
                unisonAccessPoint: unisonAccessPoint,
                userId: userId,
                startTime: startTime);
        }

        /// <summary>
        /// True only when the access point was MSODFast at construction.
        /// </summary>
        [DataMember]
        public bool AllowTrustedRecorderFastpath { get; set; }

        /// <summary>
        /// Set by the upload factories; the import factories leave it null.
        /// </summary>
        [DataMember]
        public Guid? UploadPublicId { get; set; }

        /// <summary>
        /// Slide uploads fix it at 0; media and import factories pass the caller's value through.
        /// </summary>
        [DataMember]
        public double StartTime { get; set; }

        /// <summary>
        /// SlideDeck for slide uploads; Primary or Secondary from the media and import factories.
        /// </summary>
        [DataMember]
        public StreamType StreamType { get; set; }

        [DataMember]
        public string SourceFilename { get; set; }

        [DataMember]
        public Guid UserID { get; set; }

        [DataMember]
        public int UploadContentStoreId { get; set; }

        /// <summary>
        /// Holds the sourceFileObjectKey argument of each factory.
        /// </summary>
        [DataMember]
        public string ImportingFileObjectKey { get; set; }

        /// <summary>
        /// Empty for slide uploads and imports; only media uploads pass a caller value.
        /// </summary>
        [DataMember]
        public string ManifestObjectKey { get; set; }

        /// <summary>
        /// For slide uploads this holds the event target's public ID; imports always supply a
        /// value, while uploads may pass null.
        /// </summary>
        [DataMember]
        public Guid? StreamPublicId { get; set; }

        /// <summary>
        /// Gets a value indicating whether this is a task from a trusted provider which already has all the main inputs pre-populated into storage.
        /// </summary>
        public bool IsTrustedProvider { get => this.UnisonAccessPoint == UnisonAccessPointKind.MSODFast; }

        /// <summary>
        /// Gets a value indicating whether this task represents a full session import
        /// </summary>
        public bool IsSessionImport => this.UnisonAccessPoint == UnisonAccessPointKind.MSODFast || this.UnisonAccessPoint == UnisonAccessPointKind.CaptureAgent;

        /// <summary>
        /// Nullable, though each factory supplies a value; if null, IsTrustedProvider and
        /// IsSessionImport both compare false. For example, MSODFast makes both true, and
        /// CaptureAgent makes only IsSessionImport true.
        /// </summary>
        [DataMember]
        public UnisonAccessPoint? UnisonAccessPoint { get; set; }

        /// <summary>
        /// Set only by the upload factories; null for imports.
        /// </summary>
        [DataMember]
        public int? UserAgentId { get; set; }

        /// <summary>
        /// Set from the sessionPublicId argument; the base constructor does not receive it.
        /// </summary>
        [DataMember]
        public Guid SessionPublicId { get; set; }

        #region Obsolete properties
        /// <summary>
        /// This property is obsolete.
        /// </summary>
        [Obsolete("Property is obsolete", true)]
        [DataMember]
        public bool HasManifest { get; set; }
        
        /// <summary>
        /// This property is obsolete.
        /// </summary>
        [Obsolete("Property is obsolete", true)]
        [DataMember]
        public bool CreateInWaitingForDataState { get; set; }
        
        /// <summary>
        /// This property is obsolete.
        /// </summary>
        [Obsolete("Property is obsolete", true)]
        [DataMember]
        public string UserKey { get; set; }

        /// <summary>
        /// This property is obsolete.
        /// </summary>
        [Obsolete("Property is obsolete", true)]
        [DataMember]
        public bool StartTimeIsRelative { get; set; }

        /// <summary>
        /// This property is obsolete.
        /// </summary>
        [Obsolete("Property is obsolete", true)]
        [DataMember]
        public bool TrustedProvider { get; set; }
        #endregion
    }
}
