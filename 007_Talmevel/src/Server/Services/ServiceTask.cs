using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel;
using Talmevel.Data;
using System.Collections.Generic;
using System.Reflection;
using Talmevel.LoggerLib;
using static Talmevel.Data.Logging.WCFLogProviders;
using System.Xml.Linq;
using Talmevel.Common;
using Talmevel.Storage.ContentStore.Common;
using Talmevel.Tasks.Common;
using Talmevel.Data.Core.Models;
using Talmevel.Shared.ObjectModel.V1;

namespace Talmevel.Server.Services
{
    // The data contract serializer calls the static GetKnownTypes method by name, so renaming that
    // method breaks serialization of derived task types.
    [KnownType("GetKnownTypes")]
    [DataContract]
    [LoggingPropertyProvider(typeof(ServiceTaskProvider))]
    [ServiceTaskResourceMapping(typeof(TaskState), "TaskState_")]
    [ServiceTaskResourceMapping(typeof(CommonServiceTasksSubState), "CommonTask_SubState_",
        "DC49E8D9-8D38-47BF-BB6A-E45BFBEC20CE",
        "f4622532-bc67-4e91-b98a-3a86abfcaee5",
        "96060A09-77B7-40A1-9551-ADFB00394086",
        "d7d1db67-67f1-43b5-bab9-c865e2ece92c",
        "9E4DC059-9AB7-489D-92FD-7211604EA194",
        "de1cca53-2476-4723-a9f6-820378ca3066",
        "2F3A2A0B-28C1-4E77-B9EA-82F01BD52F3F",
        "32ea191b-2718-4fa0-9b94-433755e61c9b",
        "13C735C6-E199-4574-8F43-3DA21E15DCCC",
        "027EAD9C-4A94-404D-BD72-45A3EBE6153E",
        "62BA48F8-D1C5-4FB6-89C1-955D162C455F",
        "e5c27568-406a-4ae7-850f-63923ddbf8e9",
        "C1776EA1-F296-4C5F-8A3D-77B109DB5F72",
        "D6255FFC-618F-4EE6-8EF5-45B7AB4DE113",
        "A6B44A77-9842-4855-9691-AC220174EDFF",
        "7974E568-E758-4D17-AEC6-10E3ED24512D",
        "71EEAF80-F418-403C-944A-037FAA61BBCC",
        "569B1050-C57D-4917-B693-61973422F45A",
        "90EDED2C-5A44-4079-B751-F9D308DAC479",
        "03475304-E5DE-4EBB-AC02-04B011013A8D",
        "A5DF12A1-8754-4F8C-96F8-CDBF37A6AB65",
        "56222A4D-6DBE-4607-9652-FDD94C7544D7",
        "D390DB34-5828-4ACE-80F2-D6EB78BABB0A",
        "79C49367-5B50-4DF3-9975-C81A64C3E786",
        "3ABB8C52-F545-4F02-A5E5-265CB83CC740",
        "6FC8AFFF-6D99-4A27-A7DC-83972A115CD2",
        "90833E24-F100-46E4-BDFD-9D161F539BAA",
        "2BBD2E12-8B76-4E87-B9AA-131C19242C4A",
        "0775C731-A91E-44A1-BD78-5F9C7D2D67A1",
        "0D3A8483-5CD7-4B5C-9081-39783DFC6B65",
        "BA7581F2-5BFF-4BA2-A7FA-482515CABA24",
        "C6572C65-1670-4A4C-B162-3D3A72889B09",
        "24184028-123C-4427-A594-564A42795DF7",
        "B99C68F0-98C5-4f17-B443-6ED22EBD7C18",
        "4653131B-3AA3-4D65-97ED-472637C91F91",
        "E9DA9CD7-3DA1-40E8-8400-C756BC989098",
        "9A30716D-6886-4EC6-AE24-C3F6ED37A8B2",
        "1b535a55-869f-4571-8f03-6e75d84ed2de",
        "93BEA86E-21A7-4A41-934D-FFB58FF65726",
        "C07AEEF8-1A34-43BC-B1C9-4D26A9FC0B23",
        "9F95BAF2-44C9-468F-A144-14C80DC7FF29",
        "7886EBFE-FABB-4D4E-A2FF-C9073739C644",
        "599B04B2-CA98-4D99-BDF5-D68C4457F9E6",
        "65739A5A-08BE-448A-BAB3-1914AD21D0C6",
        "7DA423DA-F1F3-423F-8785-444922A39641",
        "68A9ABA2-2BC8-4727-852D-39C24AE95D63",
        "8B2D1009-F5B4-4F4C-B3B6-94C15FC89679",
        "F5E1964F-AE73-46D3-94FF-A976016CBFCB",
        "1B894B9F-291A-4D2B-AB4D-EE0BA0E69FA1",
        "433B180A-D3E4-4121-968B-A9850116F16B",
        "284A89F3-0582-4692-8D79-BE8CDF45559F",
        "62e304fc-d12f-4484-bd0e-8b6341fee94d",
        "B4CF796A-2D8A-42D6-8033-7467580DD5BC",
        "C5B8E9B5-0D58-4DBE-B4A2-3E229B0229F9",
        "77A0FC38-8220-4EA7-8058-C1F93B6A9B4F",
        "17F149AF-4D88-4C5D-BED8-AB9E01452BFA",
        "C13B42B6-42B6-43F5-898D-F36ACF5A21F5",
        "E72D279B-BE88-4E3D-8376-C8DFDF0002CB",
        "529B50D2-4FD4-4F5E-871F-7C5ECDBB88F9",
        "BDD35112-27CA-41F8-8F1A-AA1B4F849B63",
        "E8F4F3AF-A320-4B63-9A32-A8BAC04E3674",
        "21F39DDE-9D33-433A-BBDE-7E79AFC034E3",
        "8EF83909-E838-4C30-96C5-FEA499D74F54",
        "B7ED67C7-CC7E-47B5-8CB6-1688A3CE02C5",
        "A11DC21E-081A-497C-AB37-DCC11F09532E",
        "2B42F23C-0358-4895-93BD-7AFE657EEB23",
        "A738D877-E402-4D17-9D3D-0575496F9006",
        "E02684A6-60B2-442A-BE0C-AD20018369E1",
        "4728CB69-1840-4EF3-B1E6-1822404818ED")]
    public class ServiceTask
    {
        /// <summary>
        /// Name of the XML file containing the pre-processing data
        /// </summary>
        public static readonly string PreProcessingFileName = "task_preprocessing.xml";

        /// <summary>
        /// Name of the XML file containing the post-processing data
        /// </summary>
        public static readonly string PostProcessingFileName = "task_postprocessing.xml";

        // These named nulls and Guid.Empty give call sites a readable way to pass "no value" for
        // the substate, progress, tracking and start-time arguments.
        public static readonly int? EmptySubState = null;
        public static readonly float? NoProgress = null;
        public static readonly Guid NotTracked = Guid.Empty;
        public static readonly DateTime? StartWithoutDelay = null;

        /// <summary>
        /// Creates a <see cref="BackendTask"/> representation of this <see cref="ServiceTask"/>
        /// </summary>
        /// <returns>The created <see cref="BackendTask"/> object</returns>
        public BackendTask ToBackendTask()
        {
            // TrackingGuid is carried over as the backend task's lock value.
            return new BackendTask { AffiliationId = AffiliationId, Id = TaskID, TaskTypeId = ServiceTaskTypeID, TaskLock = TrackingGuid };
        }

        [DataMember]
        public int AffiliationId;
        [DataMember]
        public int TaskID;
        [DataMember]
        public Guid TaskPublicID;
        [DataMember]
        public Guid TrackingGuid;
        [DataMember]
        public Guid? SessionID;
        [DataMember]
        public Guid? DeliveryID;
        [DataMember]
        public Guid? TranscriptionRequestID;
        [DataMember]
        [Obsolete("Member is obsolete and should not be used anymore. Instead use substate enumeration which can translate to localized strngs", true)]		
        public string Description;
        [DataMember]
        public TaskState State;
        [DataMember]
        public DateTime IssuedDate;
        /// <summary>
        /// Data element for storing additional information about this task
        /// </summary>
        [Obsolete("ServiceTask.Data is obsolete, as we are moving away from nesting XML within SQL. Create a task-specific table <TaskName>Data instead.")]
        [DataMember]
        public XElement Data;
        [DataMember]
        public ContentStoreArgumentsWithoutPassword ContentStoreArguments;
        [DataMember]
        public Guid ServiceTaskTypeID;
        [DataMember]
        public int Priority;
        [DataMember]
        [Obsolete("This value should not be used. If the servicetask requires a FileID, please use a <TaskType>ServiceTask object property/member instead.", true)]
        public Guid? FileID;

        [DataMember]
        public int? SubState;
        /// <summary>
        /// This value shows the task's overall progress, and should be between 0.0 and 1.0
        /// </summary>
        [DataMember]
        public float? Progress;

        /// <summary>
        /// Gets/sets the last updated date timestamp for this service task
        /// </summary>
        [DataMember]
        public DateTime UpdatedDate;

        /// <summary>
        /// Gets/sets the start time at which this task should begin execution
        /// </summary>
        [DataMember]
        public DateTime? ScheduledStartTime;


        /// <summary>
        /// Whether or not this task should trigger the requested preprocessing job.  NOTE: use PreProcessingSupported to access the value.
        /// </summary>
        [DataMember]
        private JobStateSupport? _preprocessingSupported;

        /// <summary>
        /// Whether or not this task should trigger the requested postprocessing job. NOTE: use PostProcessingSupported to access the value.
        /// </summary>
        [DataMember]
        private JobStateSupport? _postProcessingSupported;
        /// <summary>
        /// Localized info about the task for display purposes
        /// </summary>
        [DataMember]
        [Obsolete("Use SubState instead, Message isn't localizable", true)]
        public string Message { get; set; }

        [DataMember]
        public string ActivityLogMessage { get; set; }

        /// <summary>
        /// Set the value of preprocessingSupported
        /// </summary>
        public JobStateSupport PreProcessingSupported
        {
            get
            {
                // A serialized task that lacks this member deserializes with null, which reads as
                // JobStateSupport.None.
                return _preprocessingSupported ?? JobStateSupport.None;
            }
            set
            {
                _preprocessingSupported = value;
            }
        }

        /// <summary>
        /// Set the value of postProcessingSupported
        /// </summary>
        public JobStateSupport PostProcessingSupported
        {
            get
            {
                // As with preprocessing, an absent value reads as JobStateSupport.None.
                return _postProcessingSupported ?? JobStateSupport.None;
            }
            set
            {
                _postProcessingSupported = value;
            }
        }

        /// <summary>
        /// this function will give you an idea whether this task is complete or not
        /// </summary>
        public bool IsCompletedOrFailedOrCancelled
        {
            get
            {
                return IsCompletedOrFailedOrCancelledState(State);
            }
        }

        /// <summary>
        /// This function will give you an idea whether this task is processing or not
        /// </summary>
        public bool IsProcessing
        {
            get
            {
                return IsProcessingState(State);
            }
        }

        /// <summary>
        /// This function will tell if this task is in a state that is ready to be picked up for processing or not
        /// NOTE: Draft state is excluded here.
        /// </summary>
        public bool IsReadyToBeProcessed
        {
            get
            {
                return IsReadyToBeProcessedState(State);
            }
        }

        public string StatusMessage { get; set; }

        /// <summary>
        /// this function will give you an idea whether the given state is processing state or not
        /// </summary>
        public static bool IsProcessingState(TaskState state)
        {
            // RetryProcessing and Resumed count as processing just like Processing.
            return state == TaskState.Processing || state == TaskState.RetryProcessing  || state == TaskState.Resumed;
        }

        /// <summary>
        /// this function will tell if this input state is in a state that is ready to be picked up for processing or not
        /// NOTE: Draft state is excluded here.
        /// </summary>
        public static bool IsReadyToBeProcessedState(TaskState state)
        {
            // Draft is excluded, and so is any terminal state. Every other state, including all
            // processing states, counts as ready.
            return state != TaskState.Draft && !IsCompletedOrFailedOrCancelledState(state);
        }

        /// <summary>
        /// this function will give you an idea whether the given state is completed or failed or cancelled state or not
        /// </summary>
        public static bool IsCompletedOrFailedOrCancelledState(TaskState state)
        {
            // Exceeded and PermanentFailure (the failed states) count as terminal together with
            // Cancelled and Complete, so those tasks are never ready to be processed.
            return state == TaskState.Cancelled || state == TaskState.Complete || state == TaskState.Exceeded || state == TaskState.PermanentFailure;
        }

        private static IEnumerable<Type> KnownTypes;
        private static IEnumerable<Type> GetKnownTypes()
        {
            // The assembly scan happens once and is cached after that. Concurrent first calls may
            // both scan, which only repeats the same work.
            if (KnownTypes == null)
            {
                // This picks every type in this assembly that is ServiceTask or derives from it,
                // so subclasses serialize through the base contract. Subclasses in other
                // assemblies are not included.
                KnownTypes = TalmevelObjects.GetLoadableTypes(typeof(ServiceTask).Assembly)
                    .Where(type => type == typeof(ServiceTask) || type.IsSubclassOf(typeof(ServiceTask)))
                    .ToArray();
            }
            return KnownTypes;
        }
    }
}
