namespace Talmevel.RemoteRecorderAPI.V1
{
    using System;
    using System.ServiceModel;

    /// <summary>
    /// WCF interface for remote recorder control
    /// </summary>
    [ServiceContract]
    public interface IRemoteRecorderController
    {
        /// <summary>
        /// Used to start the next recording
        /// </summary>
        /// <returns>True if there is a recording starting, False otherwise</returns>
        [OperationContract]
        bool StartNextRecording(Guid recordingId);

        /// <summary>
        /// Start new recording
        /// </summary>
        /// <param name="isWebcast">If True, also start webcast, otherwise use settings and no webcast</param>
        /// <returns>True if there is a recording starting, False otherwise</returns>
        [OperationContract]
        bool StartNewRecording(bool isWebcast);

        /// <summary>
        /// Pauses the recording that is currently happening
        /// </summary>
        /// <param name="recordingId">
        /// ID of the recording to pause. Should be the same as the one returned by
        /// GetCurrentState().CurrentRecording.Id. If it isn't, this function just returns
        /// false rather than having any effect on the active recording.
        /// </param>
        /// <returns>False if there is no recording currently happening, true otherwise</returns>
        [OperationContract]
        bool PauseCurrentRecording(Guid recordingId);

        /// <summary>
        /// Resumes the recording that is currently paused
        /// </summary>
        /// <param name="recordingId">
        /// ID of the recording to resume. Should be the same as the one returned by
        /// GetCurrentState().CurrentRecording.Id. If it isn't, this function just returns
        /// false rather than having any effect on the active recording.
        /// </param>
        /// <returns>False if there is no recording currently happening, true otherwise</returns>
        [OperationContract]
        bool ResumeCurrentRecording(Guid recordingId);

        /// <summary>
        /// Stops the recording and uploads it
        /// </summary>
        /// <param name="recordingId">
        /// ID of the recording to stop. Should be the same as the one returned by
        /// GetCurrentState().CurrentRecording.Id. If it isn't, this function just returns
        /// false rather than having any effect on the active recording.
        /// </param>
        /// <returns>False if there is no recording currently happening, true otherwise</returns>
        [OperationContract]
        bool StopCurrentRecording(Guid recordingId);

        /// <summary>
        /// Stops and deletes the recording without uploading it
        /// </summary>
        /// <param name="recordingId">
        /// ID of the recording to stop and delete. Should be the same as the one returned by
        /// GetCurrentState().CurrentRecording.Id. If it isn't, this function just returns
        /// false rather than having any effect on the active recording.
        /// </param>
        /// <returns>False if there is no recording currently happening, true otherwise</returns>
        [OperationContract]
        bool StopAndDeleteCurrentRecording(Guid recordingId);

        /// <summary>
        /// Extends the current recording, as if it was scheduled to go further
        /// </summary>
        /// <param name="recordingId">
        /// ID of the recording to extend. Should be the same as the one returned by
        /// GetCurrentState().CurrentRecording.Id. If it isn't, this function just returns
        /// false rather than having any effect on the active recording.
        /// </param>
        /// <returns>False if there is no recording currently happening, true otherwise</returns>
        [OperationContract]
        bool ExtendCurrentRecording(Guid recordingId);

        /// <summary>
        /// Gets the status and name of the currently added recorder.
        /// </summary>
        /// <returns>Null if there is no recorder currently added</returns>
        [OperationContract]
        RemoteRecorderState GetCurrentState();

        /// <summary>
        /// Gets information on the next recording to take place. Returns null when none are currently scheduled.
        /// </summary>
        /// <returns>The next recording to take place</returns>
        [OperationContract]
        Recording GetNextRecording();

        /// <summary>
        /// Gets the version of the running Remote Recorder
        /// </summary>
        /// <returns>The version of the Remote Recorder, as set by the build process</returns>
        [OperationContract]
        System.Version GetRecorderVersion();
    }
}
