/*
 * Declares the recorder program's log events as static readonly EventDefinition fields of the
 * shared partial class, each binding a numeric id, a message with numbered placeholders and a
 * Severity. Ids run one by one in declaration order from 8501 to 8642, so an added entry takes
 * 8643 and must stay within the range given in the summary. Where an entry is generic, its type
 * arguments match its placeholders one for one and in order; non-generic entries name no argument
 * types here. The System and System.Net imports supply the Guid, TimeSpan and HttpStatusCode used
 * as type arguments.
 */
using System;
using System.Net;
using Talmevel.Shared.Logging;

namespace Talmevel.LoggerLib
{
    /// <summary>
    /// Events of the recorder program (008: start, upload service, windows, login), logged through LoggerLib's Logger.
    /// Ids 8501..8999.
    /// </summary>
    public partial class EventDefinition
    {
        /// <summary>
        /// Entries 8501 to 8503 cover the broadcast info calls and are all Errors; only 8501
        /// carries a detail, in {0}.
        /// </summary>
        public static readonly EventDefinition BroadcastInfo_GetBroadcastData_SoapException =
            new EventDefinition(8501, "Broadcast info get broadcast data soap exception: {0}.", Severity.Error);

        public static readonly EventDefinition BroadcastInfo_QuestionsUpdate_Unexpected =
            new EventDefinition(8502, "Broadcast info questions update unexpected.", Severity.Error);

        public static readonly EventDefinition BroadcastInfo_QuestionsUpdate_WebException =
            new EventDefinition(8503, "Broadcast info questions update web exception.", Severity.Error);

        /// <summary>
        /// Entries 8504 and 8505 have no placeholders, so their messages take no values.
        /// </summary>
        public static readonly EventDefinition CurrentRecording_PauseRecording_Exception =
            new EventDefinition(8504, "Current recording pause recording exception.", Severity.Error);

        public static readonly EventDefinition CurrentRecording_StartRecording_Exception =
            new EventDefinition(8505, "Current recording start recording exception.", Severity.Error);

        /// <summary>
        /// The two abort events differ in severity: 8506 is an Error with two values, and 8507 is a
        /// Warning with one.
        /// </summary>
        public static readonly EventDefinition MediaEvent_Abort_Critical =
            new EventDefinition(8506, "Media event abort critical: {0}, {1}.", Severity.Error);

        public static readonly EventDefinition MediaEvent_Abort_Screencap =
            new EventDefinition(8507, "Media event abort screencap: {0}.", Severity.Warning);

        /// <summary>
        /// Entry 8508 types both of its values as strings, while 8509 and 8510 leave the same two
        /// placeholders untyped; 8508, 8509 and 8511 are Info, and 8510 is Verbose.
        /// </summary>
        public static readonly EventDefinition<string, string> MediaEvent_Generic_Info =
            new EventDefinition<string, string>(8508, "Media event generic info: {0}, {1}.", Severity.Info);

        public static readonly EventDefinition MediaEvent_Generic_Info_Unknown =
            new EventDefinition(8509, "Media event generic info unknown: {0}, {1}.", Severity.Info);

        public static readonly EventDefinition MediaEvent_Generic_Verbose =
            new EventDefinition(8510, "Media event generic verbose: {0}, {1}.", Severity.Verbose);

        public static readonly EventDefinition MediaEvent_StateChange =
            new EventDefinition(8511, "Media event state change: {0}, {1}.", Severity.Info);

        public static readonly EventDefinition<string> RecorderFailedToSetBrowserEmulation =
            new EventDefinition<string>(8512, "Recorder failed to set browser emulation: {0}.", Severity.Error);

        /// <summary>
        /// Entry 8513 records the first web call's timing at Verbose, and 8535 below carries a
        /// timing detail at Warning.
        /// </summary>
        public static readonly EventDefinition RecorderLogin_InitialWebCallTiming =
            new EventDefinition(8513, "Recorder login initial web call timing: {0}.", Severity.Verbose);

        public static readonly EventDefinition<bool, bool> RecorderShared_AppMutexValidationComplete =
            new EventDefinition<bool, bool>(8514, "App mutex validation complete: {0}, {1}.", Severity.Info);

        public static readonly EventDefinition RecorderShared_LoadingRegistrySettings =
            new EventDefinition(8515, "Loading registry settings.", Severity.Info);

        public static readonly EventDefinition RecorderShared_SessionChooser_ManageSession_Click_Failed =
            new EventDefinition(8516, "Session chooser manage session click failed: {0}.", Severity.Error);

        public static readonly EventDefinition RecorderShared_SessionChooser_OnDeleteSessionCompleted =
            new EventDefinition(8517, "Session chooser on delete session completed: {0}.", Severity.Warning);

        /// <summary>
        /// Of the upload service entries 8518 to 8524, all are Info, and only 8518 and 8519 take a
        /// value.
        /// </summary>
        public static readonly EventDefinition RecorderShared_StartUploading_LoggedIn =
            new EventDefinition(8518, "Start uploading logged in: {0}.", Severity.Info);

        public static readonly EventDefinition RecorderShared_StartUploading_UploadingFrom =
            new EventDefinition(8519, "Start uploading uploading from: {0}.", Severity.Info);

        public static readonly EventDefinition RecorderShared_StopSignal_BeforeUpload =
            new EventDefinition(8520, "Stop signal before upload.", Severity.Info);

        public static readonly EventDefinition RecorderShared_StopSignal_PostUpload =
            new EventDefinition(8521, "Stop signal post upload.", Severity.Info);

        public static readonly EventDefinition RecorderShared_UploadServiceExiting =
            new EventDefinition(8522, "Upload service exiting.", Severity.Info);

        public static readonly EventDefinition RecorderShared_UploadServiceStarting =
            new EventDefinition(8523, "Upload service starting.", Severity.Info);

        public static readonly EventDefinition RecorderShared_WaitingForRightToUpload =
            new EventDefinition(8524, "Waiting for right to upload.", Severity.Info);

        public static readonly EventDefinition Recorder_AddSecondaryDevice_Exception =
            new EventDefinition(8525, "Add secondary device exception: {0}.", Severity.Error);

        /// <summary>
        /// Entry 8526 shares its four types, two nullable Guids and then two strings, with 8604 and
        /// 8617; being nullable, either Guid may be null.
        /// </summary>
        public static readonly EventDefinition<Guid?, Guid?, string, string> Recorder_AppCaptureDeviceLost =
            new EventDefinition<Guid?, Guid?, string, string>(8526, "App capture device lost: {0}, {1}, {2}, {3}.", Severity.Error);

        public static readonly EventDefinition Recorder_BadWebLaunchArgs =
            new EventDefinition(8527, "-weblaunch was given without a link.", Severity.Warning);

        public static readonly EventDefinition Recorder_BannerNotification_URLClickOpenException =
            new EventDefinition(8528, "Banner notification urlclick open exception.", Severity.Error);

        /// <summary>
        /// Among the browser-login events, only 8529 takes a typed value, a string for {0}; 8530 to
        /// 8532 take none.
        /// </summary>
        public static readonly EventDefinition<string> Recorder_BrowserLogin_AddSite_Exception =
            new EventDefinition<string>(8529, "Browser login add site exception: {0}.", Severity.Error);

        public static readonly EventDefinition Recorder_BrowserLogin_AddWeblaunchRegistryKey_Exception =
            new EventDefinition(8530, "Browser login add weblaunch registry key exception.", Severity.Error);

        public static readonly EventDefinition Recorder_BrowserLogin_CopyUrl_Exception =
            new EventDefinition(8531, "Browser login copy url exception.", Severity.Error);

        public static readonly EventDefinition Recorder_BrowserLogin_WindowClosing_Exception =
            new EventDefinition(8532, "Browser login window closing exception.", Severity.Error);

        /// <summary>
        /// Entries 8533 and 8534 each take one untyped detail and differ only in severity, Error
        /// against Warning.
        /// </summary>
        public static readonly EventDefinition Recorder_CanStartRecording_Error =
            new EventDefinition(8533, "Can start recording error: {0}.", Severity.Error);

        public static readonly EventDefinition Recorder_CanStartRecording_Warning =
            new EventDefinition(8534, "Can start recording warning: {0}.", Severity.Warning);

        public static readonly EventDefinition Recorder_CheckInitialAsyncWebCallTiming_Warning =
            new EventDefinition(8535, "Check initial async web call timing warning: {0}.", Severity.Warning);

        public static readonly EventDefinition Recorder_CreatingSessionChooserDialog =
            new EventDefinition(8536, "Creating session chooser dialog.", Severity.Error);

        public static readonly EventDefinition Recorder_CurrentRecording_OnAppCaptureDevicesUpdated_Exception =
            new EventDefinition(8537, "Current recording on app capture devices updated exception.", Severity.Error);

        /// <summary>
        /// Entries 8538 and 8539 both carry four untyped values at Info.
        /// </summary>
        public static readonly EventDefinition Recorder_CurrentRecording_OnDeviceOperationComplete =
            new EventDefinition(8538, "Current recording on device operation complete: {0}, {1}, {2}, {3}.", Severity.Info);

        public static readonly EventDefinition Recorder_CurrentRecording_OnDeviceOperationCompleteReturning =
            new EventDefinition(8539, "Current recording on device operation complete returning: {0}, {1}, {2}, {3}.", Severity.Info);

        public static readonly EventDefinition Recorder_CurrentRecording_OnRecordingComplete =
            new EventDefinition(8540, "Current recording on recording complete: {0}.", Severity.Info);

        public static readonly EventDefinition Recorder_CurrentRecording_StartRecording =
            new EventDefinition(8541, "Current recording start recording: {0}.", Severity.Info);

        public static readonly EventDefinition Recorder_CurrentRecording_StopRecording =
            new EventDefinition(8542, "Current recording stop recording: {0}.", Severity.Info);

        public static readonly EventDefinition<string> Recorder_DefaultServerNameInFile_Ignored =
            new EventDefinition<string>(8543, "Default server name in file ignored: {0}.", Severity.Warning);

        public static readonly EventDefinition Recorder_DeleteServerSessionIfEmpty_Exception =
            new EventDefinition(8544, "Delete server session if empty exception: {0}.", Severity.Error);

        public static readonly EventDefinition Recorder_DeleteServerStreams_Exception =
            new EventDefinition(8545, "Delete server streams exception: {0}.", Severity.Error);

        public static readonly EventDefinition Recorder_DeleteStreamsFromServer_UploadCanceled =
            new EventDefinition(8546, "Delete streams from server upload canceled.", Severity.Warning);

        public static readonly EventDefinition Recorder_DeviceStopRecordingAsync_Exception =
            new EventDefinition(8547, "Device stop recording async exception: {0}.", Severity.Error);

        /// <summary>
        /// Entries 8548 and 8628 take two nullable Guids, the same pair of types used by 8584 and
        /// 8629.
        /// </summary>
        public static readonly EventDefinition<Guid?, Guid?> Recorder_Dispose =
            new EventDefinition<Guid?, Guid?>(8548, "Dispose: {0}, {1}.", Severity.Info);

        /// <summary>
        /// Ignored and Shown entries come in pairs. Here both 8549 and 8550 are Warnings, as are
        /// 8572 and 8573, while the pairs 8587/8588 and 8591 to 8600 log the Ignored entry at
        /// Warning and the Shown entry at Info.
        /// </summary>
        public static readonly EventDefinition<string> Recorder_DroppedFramesWarning_Ignored =
            new EventDefinition<string>(8549, "Dropped frames warning ignored: {0}.", Severity.Warning);

        public static readonly EventDefinition<string> Recorder_DroppedFramesWarning_Shown =
            new EventDefinition<string>(8550, "Dropped frames warning shown: {0}.", Severity.Warning);

        public static readonly EventDefinition Recorder_Exception =
            new EventDefinition(8551, "Exception.", Severity.Error);

        /// <summary>
        /// Entry 8552 types its four values as strings, while 8538 and 8539, with the same count,
        /// leave them untyped.
        /// </summary>
        public static readonly EventDefinition<string, string, string, string> Recorder_FailedToLoadDeviceFromPreset =
            new EventDefinition<string, string, string, string>(8552, "Failed to load device from preset: {0}, {1}, {2}, {3}.", Severity.Error);

        public static readonly EventDefinition Recorder_FailedToShutdownRecorderWorkerInTime =
            new EventDefinition(8553, "The upload service did not stop within its shutdown timeout.", Severity.Error);

        public static readonly EventDefinition Recorder_ForceDeviceRepaint_Exception =
            new EventDefinition(8554, "Force device repaint exception: {0}.", Severity.Error);

        /// <summary>
        /// Entry 8555 types {0} as a TimeSpan; 8621 puts a Guid before a TimeSpan for the same kind
        /// of too-slow report.
        /// </summary>
        public static readonly EventDefinition<TimeSpan> Recorder_GetCurrentPreset_TooSlow =
            new EventDefinition<TimeSpan>(8555, "Get current preset too slow: {0}.", Severity.Warning);

        public static readonly EventDefinition Recorder_GetResultOfGetExternalProvidersException =
            new EventDefinition(8556, "Get result of get external providers exception.", Severity.Error);

        /// <summary>
        /// Entries 8557 to 8560 each take two untyped values; a missing folder or session is a
        /// Warning, and an exception is an Error.
        /// </summary>
        public static readonly EventDefinition Recorder_GetSessionAndFolderInfo_FolderException =
            new EventDefinition(8557, "Get session and folder info folder exception: {0}, {1}.", Severity.Error);

        public static readonly EventDefinition Recorder_GetSessionAndFolderInfo_NoFolder =
            new EventDefinition(8558, "Get session and folder info no folder: {0}, {1}.", Severity.Warning);

        public static readonly EventDefinition Recorder_GetSessionAndFolderInfo_NoSession =
            new EventDefinition(8559, "Get session and folder info no session: {0}, {1}.", Severity.Warning);

        public static readonly EventDefinition Recorder_GetSessionAndFolderInfo_SessionException =
            new EventDefinition(8560, "Get session and folder info session exception: {0}, {1}.", Severity.Error);

        public static readonly EventDefinition Recorder_HideScriptErrors_Exception =
            new EventDefinition(8561, "Hide script errors exception.", Severity.Error);

        /// <summary>
        /// Entry 8562 is untyped; 8563 to 8565 take two strings, with registration and
        /// unregistration failures at Error and the executed command at Info; 8566 takes one
        /// untyped value at Warning.
        /// </summary>
        public static readonly EventDefinition Recorder_HotKeyPressed =
            new EventDefinition(8562, "Hot key pressed: {0}.", Severity.Info);

        public static readonly EventDefinition<string, string> Recorder_HotKeyRegistrationFailed =
            new EventDefinition<string, string>(8563, "Hot key registration failed: {0}, {1}.", Severity.Error);

        public static readonly EventDefinition<string, string> Recorder_HotKeyUnregistrationFailed =
            new EventDefinition<string, string>(8564, "Hot key unregistration failed: {0}, {1}.", Severity.Error);

        public static readonly EventDefinition<string, string> Recorder_HotKey_CommandExecuted =
            new EventDefinition<string, string>(8565, "Hot key command executed: {0}, {1}.", Severity.Info);

        public static readonly EventDefinition Recorder_HotKey_HotkeyAlreadyUsed =
            new EventDefinition(8566, "Hot key hotkey already used: {0}.", Severity.Warning);

        public static readonly EventDefinition Recorder_KillBackgroundServices_Exception =
            new EventDefinition(8567, "Kill background services exception.", Severity.Error);

        public static readonly EventDefinition Recorder_KillingServices =
            new EventDefinition(8568, "The recorder did not start in time; ending hung Recorder and RemoteRecorder processes.", Severity.Warning);

        /// <summary>
        /// Entries 8569 and 8570 take one string each; clearing the last recording info is a
        /// Warning, and saving it is Info.
        /// </summary>
        public static readonly EventDefinition<string> Recorder_LastRecordingInfoCleared =
            new EventDefinition<string>(8569, "Last recording info cleared: {0}.", Severity.Warning);

        public static readonly EventDefinition<string> Recorder_LastRecordingInfoSaved =
            new EventDefinition<string>(8570, "Last recording info saved: {0}.", Severity.Info);

        public static readonly EventDefinition Recorder_LaunchWithOldAMDDisplayDriver =
            new EventDefinition(8571, "Launch with old amddisplay driver.", Severity.Warning);

        public static readonly EventDefinition Recorder_LessThanDoubleMinimumSpace_Ignored =
            new EventDefinition(8572, "Less than double minimum space ignored.", Severity.Warning);

        public static readonly EventDefinition Recorder_LessThanDoubleMinimumSpace_Shown =
            new EventDefinition(8573, "Less than double minimum space shown.", Severity.Warning);

        public static readonly EventDefinition Recorder_LogActiveDevices_Info =
            new EventDefinition(8574, "Log active devices info: {0}.", Severity.Info);

        public static readonly EventDefinition Recorder_LogInAttemptException =
            new EventDefinition(8575, "Log in attempt exception.", Severity.Error);

        public static readonly EventDefinition Recorder_LoginManager_Logout_Exception =
            new EventDefinition(8576, "Login manager logout exception.", Severity.Error);

        /// <summary>
        /// Entries 8577 to 8579 share two leading strings and differ in the third: a string for the
        /// paging error, an HttpStatusCode for a failed request, and a nullable HttpStatusCode for
        /// a request exception, where the status may be null.
        /// </summary>
        public static readonly EventDefinition<string, string, string> Recorder_LoginManager_MakeGetRequest_HasMorePagesError =
            new EventDefinition<string, string, string>(8577, "Login manager make get request has more pages error: {0}, {1}, {2}.", Severity.Error);

        public static readonly EventDefinition<string, string, HttpStatusCode> Recorder_LoginManager_MakeGetRequest_RequestError =
            new EventDefinition<string, string, HttpStatusCode>(8578, "Login manager make get request request error: {0}, {1}, {2}.", Severity.Error);

        public static readonly EventDefinition<string, string, HttpStatusCode?> Recorder_LoginManager_MakeGetRequest_RequestException =
            new EventDefinition<string, string, HttpStatusCode?>(8579, "Login manager make get request request exception: {0}, {1}, {2}.", Severity.Error);

        /// <summary>
        /// Entry 8580 keeps the same two leading strings without a third value, and 8581 below
        /// returns to three strings like 8577.
        /// </summary>
        public static readonly EventDefinition<string, string> Recorder_LoginManager_MakeGetRequest_SerializationException =
            new EventDefinition<string, string>(8580, "Login manager make get request serialization exception: {0}, {1}.", Severity.Error);

        public static readonly EventDefinition<string, string, string> Recorder_LoginManager_MakeGetRequest_TotalCountError =
            new EventDefinition<string, string, string>(8581, "Login manager make get request total count error: {0}, {1}, {2}.", Severity.Error);

        public static readonly EventDefinition Recorder_MainWindow_ShareCommandExecuted =
            new EventDefinition(8582, "Main window share command executed: {0}.", Severity.Info);

        public static readonly EventDefinition Recorder_ManageRecordings_EditDelivery_Click_Failed =
            new EventDefinition(8583, "Manage recordings edit delivery click failed: {0}.", Severity.Error);

        public static readonly EventDefinition<Guid?, Guid?> Recorder_ManageRecordings_ResumeDelivery_Click_Failed =
            new EventDefinition<Guid?, Guid?>(8584, "Manage recordings resume delivery click failed: {0}, {1}.", Severity.Error);

        public static readonly EventDefinition Recorder_ManageRecordings_ViewDelivery_Click_Failed =
            new EventDefinition(8585, "Manage recordings view delivery click failed: {0}.", Severity.Error);

        /// <summary>
        /// Two nullable Guids and then a TimeSpan fill {0} to {2}.
        /// </summary>
        public static readonly EventDefinition<Guid?, Guid?, TimeSpan> Recorder_MaxLengthTimer_Tick =
            new EventDefinition<Guid?, Guid?, TimeSpan>(8586, "Max length timer tick: {0}, {1}, {2}.", Severity.Info);

        public static readonly EventDefinition Recorder_NoBroadcastData_Ignored =
            new EventDefinition(8587, "No broadcast data ignored.", Severity.Warning);

        public static readonly EventDefinition Recorder_NoBroadcastData_Shown =
            new EventDefinition(8588, "No broadcast data shown.", Severity.Info);

        /// <summary>
        /// Entry 8589 types its values as string, string and bool. Entries 8590, 8591 to 8594 and
        /// 8597 to 8600 take a single string, while 8595 and 8596 take none.
        /// </summary>
        public static readonly EventDefinition<string, string, bool> Recorder_NoDataDetected_EmptyFile =
            new EventDefinition<string, string, bool>(8589, "No data detected empty file: {0}, {1}, {2}.", Severity.Warning);

        public static readonly EventDefinition<string> Recorder_NoDataDetected_SecondaryVideo =
            new EventDefinition<string>(8590, "No data detected secondary video: {0}.", Severity.Warning);

        public static readonly EventDefinition<string> Recorder_NoPrimaryAudioData_Ignored =
            new EventDefinition<string>(8591, "No primary audio data ignored: {0}.", Severity.Warning);

        public static readonly EventDefinition<string> Recorder_NoPrimaryAudioData_Shown =
            new EventDefinition<string>(8592, "No primary audio data shown: {0}.", Severity.Info);

        public static readonly EventDefinition<string> Recorder_NoPrimaryVideoData_Ignored =
            new EventDefinition<string>(8593, "No primary video data ignored: {0}.", Severity.Warning);

        public static readonly EventDefinition<string> Recorder_NoPrimaryVideoData_Shown =
            new EventDefinition<string>(8594, "No primary video data shown: {0}.", Severity.Info);

        public static readonly EventDefinition Recorder_NoRecordingWriteData_Ignored =
            new EventDefinition(8595, "No recording write data ignored.", Severity.Warning);

        public static readonly EventDefinition Recorder_NoRecordingWriteData_Shown =
            new EventDefinition(8596, "No recording write data shown.", Severity.Info);

        public static readonly EventDefinition<string> Recorder_NoSecondaryAudioData_Ignored =
            new EventDefinition<string>(8597, "No secondary audio data ignored: {0}.", Severity.Warning);

        public static readonly EventDefinition<string> Recorder_NoSecondaryAudioData_Shown =
            new EventDefinition<string>(8598, "No secondary audio data shown: {0}.", Severity.Info);

        public static readonly EventDefinition<string> Recorder_NoSecondaryVideoData_Ignored =
            new EventDefinition<string>(8599, "No secondary video data ignored: {0}.", Severity.Warning);

        public static readonly EventDefinition<string> Recorder_NoSecondaryVideoData_Shown =
            new EventDefinition<string>(8600, "No secondary video data shown: {0}.", Severity.Info);

        public static readonly EventDefinition Recorder_OnStartRecordingFailed =
            new EventDefinition(8601, "On start recording failed: {0}.", Severity.Error);

        public static readonly EventDefinition Recorder_OpenCreateFolderModalFailed =
            new EventDefinition(8602, "Open create folder modal failed: {0}.", Severity.Error);

        public static readonly EventDefinition Recorder_ParsingLogInInfoFailed =
            new EventDefinition(8603, "Parsing log in info failed.", Severity.Error);

        public static readonly EventDefinition<Guid?, Guid?, string, string> Recorder_PrimaryDeviceLost =
            new EventDefinition<Guid?, Guid?, string, string>(8604, "Primary device lost: {0}, {1}, {2}, {3}.", Severity.Error);

        public static readonly EventDefinition Recorder_ProblemContructingCommunicationWithServer_Exception =
            new EventDefinition(8605, "Problem contructing communication with server exception.", Severity.Error);

        public static readonly EventDefinition Recorder_Program_AdminCheckFailed =
            new EventDefinition(8606, "Program admin check failed.", Severity.Error);

        /// <summary>
        /// Entry 8607 types its two values as strings, and 8608 leaves the same two placeholders
        /// untyped.
        /// </summary>
        public static readonly EventDefinition<string, string> Recorder_Program_AdminDenied =
            new EventDefinition<string, string>(8607, "Starting as administrator was declined; {0} {1} runs without elevation.", Severity.Warning);

        public static readonly EventDefinition Recorder_Program_MainStarted =
            new EventDefinition(8608, "Recorder started: {0} {1}.", Severity.Info);

        /// <summary>
        /// Entries 8609 to 8613 cover the user-configuration check and take one string each, except
        /// 8610. Their severity follows the outcome: 8612 (invalid, being reset) is an Error, 8610
        /// (reset result) is Info, and the rest are Warnings.
        /// </summary>
        public static readonly EventDefinition<string> Recorder_Program_ValidateUserConfiguration_NonInteractive =
            new EventDefinition<string>(8609, "The user configuration is invalid; not running interactively, so it is not repaired: {0}.", Severity.Warning);

        /// <summary>
        /// The four values alternate between a success flag and an error text: {0} and {1} describe
        /// the reset, and {2} and {3} describe the check after it.
        /// </summary>
        public static readonly EventDefinition<bool, string, bool, string> Recorder_Program_ValidateUserConfiguration_RepairedConfiguration =
            new EventDefinition<bool, string, bool, string>(8610, "User configuration reset: succeeded {0} (error: {1}); valid now {2} (error: {3}).", Severity.Info);

        public static readonly EventDefinition<string> Recorder_Program_ValidateUserConfiguration_UserChoseToNotRepairUserConfig =
            new EventDefinition<string>(8611, "The user configuration is invalid and the user chose not to repair it: {0}.", Severity.Warning);

        public static readonly EventDefinition<string> Recorder_Program_ValidateUserConfiguration_UserConfigIsInvalid =
            new EventDefinition<string>(8612, "The user configuration is invalid and is being reset: {0}.", Severity.Error);

        public static readonly EventDefinition<string> Recorder_Program_ValidateUserConfiguration_UserConfigRepairDisallowed =
            new EventDefinition<string>(8613, "The user configuration is invalid; repair is turned off by the command line: {0}.", Severity.Warning);

        public static readonly EventDefinition Recorder_ReadCapabilitiesFailed =
            new EventDefinition(8614, "Read capabilities failed.", Severity.Error);

        public static readonly EventDefinition Recorder_Recording_AlternateBackgroundChanged =
            new EventDefinition(8615, "Recording alternate background changed.", Severity.Warning);

        public static readonly EventDefinition Recorder_RegisterSessionAndStreams_Exception =
            new EventDefinition(8616, "Register session and streams exception: {0}.", Severity.Error);

        public static readonly EventDefinition<Guid?, Guid?, string, string> Recorder_RemoveLastDevice =
            new EventDefinition<Guid?, Guid?, string, string>(8617, "Remove last device: {0}, {1}, {2}, {3}.", Severity.Info);

        /// <summary>
        /// Entries 8618 and 8619 are both Info and take no values; 8620 is an Error without values.
        /// </summary>
        public static readonly EventDefinition Recorder_RepairAllRecordings =
            new EventDefinition(8618, "Repair all recordings.", Severity.Info);

        public static readonly EventDefinition Recorder_RepairAllRecordingsReturning =
            new EventDefinition(8619, "Repair all recordings returning.", Severity.Info);

        public static readonly EventDefinition Recorder_RepairUploadError =
            new EventDefinition(8620, "Repair upload error.", Severity.Error);

        public static readonly EventDefinition<Guid, TimeSpan> Recorder_SavePresetForUser_TooSlow =
            new EventDefinition<Guid, TimeSpan>(8621, "Save preset for user too slow: {0}, {1}.", Severity.Warning);

        public static readonly EventDefinition Recorder_SaveServer_Exception =
            new EventDefinition(8622, "Save server exception.", Severity.Error);

        public static readonly EventDefinition Recorder_SendHeartbeatToServer_Exception =
            new EventDefinition(8623, "Send heartbeat to server exception.", Severity.Error);

        public static readonly EventDefinition Recorder_SessionChooser_Loaded =
            new EventDefinition(8624, "Session chooser loaded.", Severity.Error);

        public static readonly EventDefinition Recorder_SessionChooser_Uploader =
            new EventDefinition(8625, "Session chooser uploader.", Severity.Error);

        /// <summary>
        /// Entry 8626 types its value as a Guid, and 8631 below types it as a string.
        /// </summary>
        public static readonly EventDefinition<Guid> Recorder_SessionTreeViewControl_GetItems_Exception =
            new EventDefinition<Guid>(8626, "Session tree view control get items exception: {0}.", Severity.Error);

        public static readonly EventDefinition Recorder_ShowDevicePropertiesFailed =
            new EventDefinition(8627, "Show device properties failed.", Severity.Error);

        public static readonly EventDefinition<Guid?, Guid?> Recorder_Shutdown =
            new EventDefinition<Guid?, Guid?>(8628, "Shutdown: {0}, {1}.", Severity.Info);

        public static readonly EventDefinition<Guid?, Guid?> Recorder_StartOnlineRecordingFailed =
            new EventDefinition<Guid?, Guid?>(8629, "Start online recording failed: {0}, {1}.", Severity.Error);

        public static readonly EventDefinition Recorder_StartRecordingAsync_Exception =
            new EventDefinition(8630, "Start recording async exception.", Severity.Error);

        public static readonly EventDefinition<string> Recorder_TreeViewControl_GetItems_Exception =
            new EventDefinition<string>(8631, "Tree view control get items exception: {0}.", Severity.Error);

        /// <summary>
        /// Entry 8632 takes no values and is an Error; 8633 takes one untyped value at Warning.
        /// </summary>
        public static readonly EventDefinition Recorder_UpdateDeviceList_Exception =
            new EventDefinition(8632, "Update device list exception.", Severity.Error);

        public static readonly EventDefinition Recorder_UpdateDeviceList_Timeout =
            new EventDefinition(8633, "Update device list timeout: {0}.", Severity.Warning);

        /// <summary>
        /// The pause, resume and stop entries 8634, 8635 and 8637 each take a Guid, while the start
        /// entry 8636 takes a bool; all four are Info.
        /// </summary>
        public static readonly EventDefinition<Guid> RemoteRecorderController_PauseCurrentRecording =
            new EventDefinition<Guid>(8634, "Remote recorder controller pause current recording: {0}.", Severity.Info);

        public static readonly EventDefinition<Guid> RemoteRecorderController_ResumeCurrentRecording =
            new EventDefinition<Guid>(8635, "Remote recorder controller resume current recording: {0}.", Severity.Info);

        public static readonly EventDefinition<bool> RemoteRecorderController_StartNewRecording =
            new EventDefinition<bool>(8636, "Remote recorder controller start new recording: {0}.", Severity.Info);

        public static readonly EventDefinition<Guid> RemoteRecorderController_StopCurrentRecording =
            new EventDefinition<Guid>(8637, "Remote recorder controller stop current recording: {0}.", Severity.Info);

        public static readonly EventDefinition<Guid, bool> Talmevel_Recorder_ManageRecordings_DeleteStreamsFromServer =
            new EventDefinition<Guid, bool>(8638, "Manage recordings delete streams from server: {0}, {1}.", Severity.Info);

        /// <summary>
        /// This is the widest entry: nine type arguments for {0} to {8}, in order three strings, a
        /// uint, a string and four ints.
        /// </summary>
        public static readonly EventDefinition<string, string, string, uint, string, int, int, int, int> UploadConfigurationApplied =
            new EventDefinition<string, string, string, uint, string, int, int, int, int>(8639, "Upload configuration applied: {0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}, {8}.", Severity.Info);

        public static readonly EventDefinition<string> UploadManager_StartUploadFailed =
            new EventDefinition<string>(8640, "Upload manager start upload failed: {0}.", Severity.Error);

        /// <summary>
        /// Entry 8641 leaves its two placeholders untyped.
        /// </summary>
        public static readonly EventDefinition WindowsRecorder_UnableSetUserAgent =
            new EventDefinition(8641, "Windows recorder unable set user agent: {0}, {1}.", Severity.Error);

        /// <summary>
        /// This is the only Warning among the entries here named as exceptions; all the others in
        /// this file are Errors.
        /// </summary>
        public static readonly EventDefinition Recorder_VUMeterCallback_Exception =
            new EventDefinition(8642, "The volume meter could not show or set the device's level.", Severity.Warning);
    }
}
