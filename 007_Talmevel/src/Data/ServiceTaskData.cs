using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Talmevel.Server.Services;
using Talmevel.Shared.ObjectModel.V1;

namespace Talmevel.Data
{
    /// <summary>
    /// Common set of readable values for all kind of Service Tasks
    /// </summary>
    [DataContract]
    [KnownType("GetKnownTypes")]
    public class ServiceTaskStatus
    {
        /// <summary>
        /// Stores all types in the current assembly that inherit from the base type, ServiceTaskStatus
        /// </summary>
        private static IEnumerable<Type> KnownTypes;

        /// <summary>
        /// The globally unique identifier of the status instance.
        /// </summary>
        [DataMember]
        public Guid ID;
        /// <summary>
        /// The Delivery the task was created for.
        /// </summary>
        [DataMember]
        public Guid? RelatedDeliveryID;
        /// <summary>
        /// The Session the task was created for.
        /// </summary>
        [DataMember]
        public Guid? SessionID;
        /// <summary>
        /// The Service Task Type (for example, "Transcription Hosting," or "Podcast Conversion")
        /// </summary>
        [DataMember]
        public String ServiceTaskTypeShortName;
        /// <summary>
        /// The state the task is currently in.  UI should show something differnet for each state.
        /// </summary>
        [DataMember]
        public TaskState State;
        /// <summary>
        /// For CustomPending state: the human readable string should reflect this sub state.
        /// For example, in "Pending: Waiting to Shrink" client can show the progress filling up a progress bar showing how much we've shrunk the file.
        /// </summary>
        [DataMember]
        public int? SubState; // Nullable int for however people want to use it
        /// <summary>
        /// For Completed state: the task is done if progress == 1
        /// For CustomPending state: the human readable string should reflect this sub state.
        /// For example, in "Pending: Waiting to Shrink" client can show the progress filling up a progress bar showing how much we've shrunk the file.
        /// Ex: "Waiting for File Move: 23%"
        /// </summary>
        [DataMember]
        public float? Progress;
        /// <summary>
        /// The time that this Status was sent
        /// </summary>
        [DataMember]
        public DateTime UpdatedDate;
        /// <summary>
        /// The SQL ID of the job service associated with this status instance.
        /// ONLY POPULATED when called from PortalJobServices.asmx class
        /// </summary>
        [DataMember]
        public Guid JobServiceID;

        /// <summary>
        /// Gets all types in the current assembly that inherit from the base type, ServiceTaskStatus
        /// and stores it in the KnownTypes variable
        /// </summary>
        /// <returns>
        /// An IEnumerable of Type objects
        /// </returns>
        private static IEnumerable<Type> GetKnownTypes()
        {
            // This lazy cache is not guarded by a lock. Two threads racing on first use each scan
            // the assembly, but both produce the same set of types, so the result is unaffected.
            if (KnownTypes == null)
            {
                // The scan includes ServiceTaskStatus itself and every subclass in this assembly,
                // so a new status subclass is picked up for serialisation without a separate
                // KnownType entry. Subclasses defined in other assemblies are not found.
                KnownTypes = TalmevelObjects.GetLoadableTypes(typeof(ServiceTaskStatus).Assembly).Where(type => type == typeof(ServiceTaskStatus) || type.IsSubclassOf(typeof(ServiceTaskStatus))).ToArray();
            }

            // The result is materialised with ToArray so the reflection scan runs only once and
            // later calls return the cached array.
            return KnownTypes;
        }
    }

    /// <summary>
    /// Specific values representing the status of Unison Transcoding tasks
    /// </summary>
    [DataContract]
    public class UnisonServiceTaskStatus : ServiceTaskStatus
    {
        /// <summary>
        /// The filename of the session source file.  This value can only be found in Status data,
        /// not generic Session or Delivery data.
        /// </summary>
        [DataMember]
        public String SourceFilename;
    }

    /// <summary>
    /// Data object for what items are usable in the UI SdoQuery is the object that will be passed data from the UI
    /// </summary>
    [DataContract]
    public class UsableProgress
    {
        /// <summary>
        /// Enum of functionality that requires content to be usable
        /// </summary>
        public enum RequiredFunctionality
        {
            /// <summary>
            /// Editor
            /// </summary>
            Editing
        };

        /// <summary>
        /// Functionality we need to be usable
        /// </summary>
        [DataMember]
        public RequiredFunctionality Functionality;

        /// <summary>
        /// DeliveryId that we are checking the functionality for
        /// </summary>
        [DataMember]
        public Guid DeliveryId;

        /// <summary>
        /// Indicates if the delivery's functionality is usable
        /// </summary>
        [DataMember]
        public bool IsUsable;

        /// <summary>
        /// Indicates that the delivery is processing, if IsUsable is false this indicates whether it will eventually become usable
        /// </summary>
        [DataMember]
        public bool? IsProcessing;

        /// <summary>
        /// Indicates the progress of the processing, if IsUsable is false this indicates the progress until it is usable
        /// </summary>
        [DataMember]
        public float? Progress;
    }
}
