/*
 * Checks the service task type registry and the conversion of a ServiceTask to a BackendTask, with
 * its ready-to-process states. It also checks that task objects and task creation data survive
 * serialization through their base type. ServiceTaskTypes is queried by id, by GUID string and by
 * short name. TalmevelSerializer serializes each object as its base contract and deserializes it
 * back; the result must be the original subclass with its values intact.
 */
using System;
using Talmevel.Data;
using Talmevel.Data.Core.Models;
using Talmevel.Server.Services;
using Talmevel.Shared;
using Talmevel.Tasks.Common;
using Xunit;

namespace Talmevel.Tests.Contracts
{
    public class ServiceTaskTests
    {
        [Fact]
        public void ServiceTaskTypes_FindARegisteredTypeByIdOrShortName()
        {
            ServiceTaskType merge = ServiceTaskTypes.ServiceTaskTypeFromID(TaskTypeIds.Merge);
            Assert.Equal("Merge", merge.ShortName);
            // ParseServiceTaskType accepts the id's GUID string as well as a short name.
            Assert.Equal(merge, ServiceTaskTypes.ParseServiceTaskType(TaskTypeIds.Merge.ToString()));

            // A lower-case short name still resolves, so name lookup ignores case.
            ServiceTaskType encode = ServiceTaskTypes.ParseServiceTaskType("unisonencode");
            Assert.Equal(TaskTypeIds.UnisonEncode, encode.TaskTypeID);
            Assert.True(encode.RequiresLicensedTaskProcessor);
            Assert.Contains(encode, ServiceTaskTypes.AllTypesRequiringTaskProcessorLicensing);

            // An unknown short name yields a type whose id is Guid.Empty, with no exception.
            Assert.Equal(Guid.Empty, ServiceTaskTypes.ParseServiceTaskType("NoSuchTask").TaskTypeID);
            Assert.False(ServiceTaskTypes.TryGetServiceTaskTypeFromID(Guid.NewGuid(), out _));
            // An unregistered GUID string, by contrast, throws a plain Exception.
            Assert.Throws<Exception>(() => ServiceTaskTypes.ParseServiceTaskType(Guid.NewGuid().ToString()));
        }

        [Fact]
        public void ServiceTask_BecomesABackendTask_AndOnlyOpenStatesAreReadyToProcess()
        {
            // RetryProcessing is a state that counts both as processing and as ready to be
            // processed.
            var task = new ServiceTask { AffiliationId = 7, TaskID = 42, ServiceTaskTypeID = TaskTypeIds.CompleteUpload, TrackingGuid = Guid.NewGuid(), State = TaskState.RetryProcessing };

            BackendTask backendTask = task.ToBackendTask();
            Assert.Equal(7, backendTask.AffiliationId);
            Assert.Equal(42, backendTask.Id);
            // TrackingGuid is carried over as the backend task's TaskLock.
            Assert.Equal(task.TrackingGuid, backendTask.TaskLock);
            Assert.Equal(TaskTypeIds.CompleteUpload, backendTask.TaskType.TaskTypeId);

            Assert.True(task.IsProcessing);
            Assert.True(task.IsReadyToBeProcessed);
            // Draft, PermanentFailure and Exceeded are all states that are not ready to process.
            Assert.False(ServiceTask.IsReadyToBeProcessedState(TaskState.Draft));
            Assert.False(ServiceTask.IsReadyToBeProcessedState(TaskState.PermanentFailure));
            Assert.False(ServiceTask.IsReadyToBeProcessedState(TaskState.Exceeded));
        }

        [Fact]
        public void ServiceTask_Subclass_GoesThroughTheBaseContractAndBack()
        {
            var task = new DeleteSessionServiceTask(Guid.NewGuid(), null) { TaskID = 42 };

            // The declared type is the base ServiceTask, yet the deserialized object must still be
            // a DeleteSessionServiceTask with its own field.
            var copy = Assert.IsType<DeleteSessionServiceTask>(TalmevelSerializer.Deserialize<ServiceTask>(TalmevelSerializer.StringSerialize<ServiceTask>(task, false), false));
            Assert.Equal((42, task.DeletedSessionPublicId), (copy.TaskID, copy.DeletedSessionPublicId));
        }

        /// <summary>
        /// Round-trips creation data through the base ServiceTaskCreationData contract, asserts
        /// that the concrete type survives, and returns the result typed so callers can check
        /// subclass fields.
        /// </summary>
        private static T ThroughTheBaseContract<T>(T data) where T : ServiceTaskCreationData
        {
            return Assert.IsType<T>(TalmevelSerializer.Deserialize<ServiceTaskCreationData>(TalmevelSerializer.StringSerialize<ServiceTaskCreationData>(data, false), false));
        }

        [Fact]
        public void TaskCreationData_KeepsTheValuesItWasCreatedWith()
        {
            var deliveryPublicId = Guid.NewGuid();
            var experimentId = Guid.NewGuid();

            // For each subclass, only the values specific to that subclass are compared after the
            // round trip.
            CourseCopyV2TaskCreationData courseCopy = ThroughTheBaseContract(new CourseCopyV2TaskCreationData(7, 3, CourseCopyTaskType.CopySourceMetadata, CourseVideoFilter.NoZoomVideos));
            Assert.Equal((3, CourseCopyTaskType.CopySourceMetadata, CourseVideoFilter.NoZoomVideos), (courseCopy.TargetContextID, courseCopy.CourseCopyTaskType, courseCopy.CourseCopyVideoFilter));

            GradebookReportingTaskCreationData gradebook = ThroughTheBaseContract(new GradebookReportingTaskCreationData(7, 2, "result", "https://lms.example/outcomes", GradebookReportingType.Resync));
            Assert.Equal(GradebookReportingType.Resync, gradebook.GradebookReportingType);

            SessionDeliveryTaskCreationData sessionDelivery = ThroughTheBaseContract(new SessionDeliveryTaskCreationData(5, 7, 9, experimentId));
            Assert.Equal((9, experimentId), (sessionDelivery.DeliveryId, sessionDelivery.ExperimentEntityPublicId));

            ViewerEncodeTaskCreationData viewerEncode = ThroughTheBaseContract(new ViewerEncodeTaskCreationData(5, 7, 9, deliveryPublicId, false));
            Assert.Equal((9, deliveryPublicId), (viewerEncode.DeliveryId, viewerEncode.DeliveryPublicId));
        }
    }
}
