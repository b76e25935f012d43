using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Linq;
using System.Reflection;

using Talmevel.Common;

namespace Talmevel.Tasks.Common
{
    /// <summary>
    /// Represents a single backend role - a pre-defined group of task types that will be run in a single container instance.
    /// </summary>
    public class BackendRole
    {
        /// <summary>
        /// Per-task-type names are built as prefix-partial-suffix, e.g. "Ocr" becomes
        /// "Backend-Ocr-Core".
        /// </summary>
        private static readonly string BackendRolePrefix = "Backend";
        private static readonly string BackendRoleSuffix = "Core";

        /// <summary>
        /// The task types that are executed by this role
        /// </summary>
        public List<TaskType> TaskTypesInRole { get; }

        /// <summary>
        /// The full name of the role. For per-task-type roles, includes the prefix and suffix. For legacy roles, only returns rolePartialName. e.g. "Backend-MediaPackaging"
        /// </summary>
        public string RoleName { get; }

        /// <summary>
        /// The desired number of container instances required to run this role.
        /// </summary>
        public int WorkerCount { get; set; }

        /// <summary>
        /// True for roles that run a combination of task types and are self-identified via a prefix in the task type name. These roles are deprecated, currently, but supported for backwards compatibility.
        /// </summary>
        public bool IsLegacyRole { get; set; }

        /// <summary>
        /// Private so roles exist only as the public static readonly fields below, which
        /// GetAllRoles finds by reflection. A blank name or an empty task type list is rejected.
        /// </summary>
        private BackendRole(string rolePartialName, List<TaskType> taskTypesInRole, bool isLegacyRole = false)
        {
            ChkArg.IsNotNullOrWhiteSpace(rolePartialName, nameof(rolePartialName));
            ChkArg.IsNotNullOrEmpty(taskTypesInRole, nameof(taskTypesInRole));

            // Each role starts at one container instance; callers may raise WorkerCount
            // afterwards.
            this.WorkerCount = 1;
            this.IsLegacyRole = isLegacyRole;
            if (isLegacyRole)
            {
                // Legacy names are used verbatim, e.g. "Backend-RTJ" stays "Backend-RTJ".
                this.RoleName = GenerateLegacyFullRoleName(rolePartialName);
            }
            else
            {
                this.RoleName = GenerateFullRoleName(rolePartialName);
            }

            // Copied so later changes to the caller's list do not alter the role.
            this.TaskTypesInRole = new List<TaskType>(taskTypesInRole);
        }

        /// <returns>the fully-qualified role name, including optional prefix and suffix.</returns>
        public static string GenerateFullRoleName(string rolePartialName)
        {
            return $"{BackendRolePrefix}-{rolePartialName}-{BackendRoleSuffix}";
        }

        /// <returns>the fully-qualified legacy role name. There is no difference for these roles.</returns>
        public static string GenerateLegacyFullRoleName(string rolePartialName)
        {
            return rolePartialName;
        }

        public static BackendRole GetRoleFromName(string roleName)
        {
            // Matching is case-insensitive on the full role name, e.g. "backend-ocr-core" finds
            // Ocr. First() throws InvalidOperationException when nothing matches.
            IEnumerable<BackendRole> matchingRoles = AllRoles.Where(role => String.Compare(role.RoleName, roleName, ignoreCase: true) == 0);

            ChkExpect.AreEqual(1, matchingRoles.Count(), $"Expected one matching role for roleName={roleName}. Found:" + String.Join(",", matchingRoles));
            return matchingRoles.First();
        }

        public static bool TryGetRoleFromName(string roleName, out BackendRole backendRole)
        {
            bool found;
            IEnumerable<BackendRole> matchingRoles = AllRoles.Where(role => String.Compare(role.RoleName, roleName, ignoreCase: true) == 0);
            // No match returns false with a null role and no assertion; only several matches are
            // asserted.
            if (matchingRoles.Any())
            {
                ChkExpect.AreEqual(1, matchingRoles.Count(), $"Expected no more than one matching role for roleName={roleName}. Found:" + String.Join(",", matchingRoles));
                backendRole = matchingRoles.First();
                found = true;
            }
            else
            {
                found = false;
                backendRole = null;
            }

            return found;
        }

        public static IEnumerable<BackendRole> GetRolesFromNames(IEnumerable<string> roleNames)
        {
            // Iterator: each name is resolved only as the sequence is enumerated, so an unknown
            // name fails when it is reached, not when this method is called.
            foreach (string roleName in roleNames)
            {
                yield return GetRoleFromName(roleName);
            }
        }

        /// <summary>
        /// Used by internal tooling to get the role for a task.
        /// </summary>
        /// <returns>Expects non-BE task types to have no role - and will return null in that case alongside a debug assertion. Expects a single matching role - multiple or no matches, when a BE task type, will throw a debug assertion and return null.</returns>
        public static BackendRole GetRoleFromTaskType(TaskType taskType)
        {
            // Linear scan over every role; TryGetRoleByTaskType uses the cached dictionary
            // instead. Backend task types are expected in exactly one role and others in none; the
            // first match or null is returned.
            IEnumerable<BackendRole> matchingRoles = AllRoles.Where(r => r.TaskTypesInRole.Contains(taskType));

            if (taskType.IsBackendTask)
            {
                ChkExpect.AreEqual(matchingRoles.Count(), 1, "Expected one matching role for taskType={0}. Found:{1}", taskType, string.Join(",", matchingRoles));
            }
            else
            {
                ChkExpect.IsTrue(!matchingRoles.Any(), "Non-BE task type was found to have one or more roles! {0}", string.Join(",", matchingRoles.Select(r => r.RoleName)));
            }

            return matchingRoles.FirstOrDefault();
        }

        /// <summary>
        /// Must stay lazy: static initializers run in declaration order and these properties come
        /// before the role fields. Building the list eagerly here would see those fields still
        /// null, and OfType would drop them.
        /// </summary>
        private static Lazy<List<BackendRole>> LazyAllRoles { get; } = new Lazy<List<BackendRole>>(() => GetAllRoles().ToList());
        public static List<BackendRole> AllRoles => LazyAllRoles.Value;
        /// <summary>
        /// Built once, on the first lookup by task type id, from AllRoles.
        /// </summary>
        private static Lazy<Dictionary<Guid, BackendRole>> LazyRolesByTaskTypeId { get; } = new Lazy<Dictionary<Guid, BackendRole>>(() => GetRolesByType());

        private static IEnumerable<BackendRole> GetAllRoles()
        {
            // Only public static fields of type BackendRole are found, including Null and the
            // legacy roles; a role declared any other way is invisible to every lookup. Reflection
            // does not guarantee field order.
            return typeof(BackendRole).GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(BackendRole)).Select(f => f.GetValue(null)).OfType<BackendRole>();
        }

        /// <summary>
        /// Get a backend role (containing the specified task type) in a more efficient way then GetRoleFromTaskType, which loops through all the roles and checks if the task type exists in each one.
        /// </summary>
        /// <param name="taskType">The task type we are attempting to get a backend role for.</param>
        /// <param name="backendRole">The backend role, or null of one is not found.</param>
        /// <returns>True if a role was found.</returns>
        public static bool TryGetRoleByTaskType(TaskType taskType, out BackendRole backendRole)
        {
            return TryGetRoleByTaskTypeId(taskType.TaskTypeId, out backendRole);
        }

        /// <summary>
        /// <see cref="TryGetRoleByTaskType(TaskType, out BackendRole)"/>
        /// </summary>
        public static bool TryGetRoleByTaskTypeId(Guid taskTypeId, out BackendRole backendRole)
        {
            var found = false;
            backendRole = null;
            if (LazyRolesByTaskTypeId.Value.ContainsKey(taskTypeId))
            {
                backendRole = LazyRolesByTaskTypeId.Value[taskTypeId];
                found = true;
            }

            return found;
        }

        private static Dictionary<Guid, BackendRole> GetRolesByType()
        {
            Dictionary<Guid, BackendRole> RolesByTaskTypeId = new Dictionary<Guid, BackendRole>();
            foreach (BackendRole role in AllRoles)
            {
                foreach (TaskType taskType in role.TaskTypesInRole)
                {
                    // The indexer overwrites instead of throwing, so a task type id listed in two
                    // roles maps to whichever comes later in AllRoles; task type ids must stay
                    // unique across roles.
                    RolesByTaskTypeId[taskType.TaskTypeId] = role;
                }
            }
            return RolesByTaskTypeId;
        }

        // Non-common/self-checked roles

        /// <summary>
        /// A role that doesn't run (and so shouldn't be expected to be provisioned ever) in any backend role - only expected by the app for SQS queue validation in debug mode. This mimics the existing behavior of old BE roles, where some legacy or unused code expected existence of queues named after task types. This may not even be a complete list!
        /// </summary>
        public static readonly BackendRole Null = new BackendRole("Null", taskTypesInRole: new List<TaskType>
        {
            TaskType.NullCore
        }, false);

        /// <summary>
        /// Roles of note for backend infrastructure. NOTE: when adding new roles, ensure there are no collisions with the backend Key names in the SqsQueueProcessor!
        /// </summary>
        public static readonly BackendRole Podcast = new BackendRole("Encoder-Podcast", taskTypesInRole: new List<TaskType>
        {
            TaskType.PodcastEncodeCore,
            TaskType.TranscriptionPodcastEncodeCore
        }, false);

        public static readonly BackendRole Rtj = new BackendRole("Rtj", taskTypesInRole: new List<TaskType>
        {
            TaskType.EmbedTranscriptCore,
            TaskType.TransferUploadCore,
            TaskType.CompleteUploadCore,
            TaskType.MergeCore
        }, false);

        public static readonly BackendRole Nrtj = new BackendRole("Nrtj", taskTypesInRole: new List<TaskType>
        {
            TaskType.ConvertToOnDemandCore,
            TaskType.DeleteSessionCore,
            TaskType.DeleteUnisonCacheCore,
            TaskType.HumanTranscriptionCore,
            TaskType.ArchiveSessionDataCore,
            TaskType.RestoreSessionDataCore,
            TaskType.DeleteUploadCore,
            TaskType.DeleteEncodingsCore,
            TaskType.DeleteBroadcastFilesCore,
            TaskType.DeleteTranscriptionFilesCore
        }, false);

        public static readonly BackendRole Ocr = new BackendRole("Ocr", taskTypesInRole: new List<TaskType>
        {
            TaskType.OcrCore
        }, false);

        public static readonly BackendRole SlideProcessing = new BackendRole("SlideProcessing", taskTypesInRole: new List<TaskType>
        {
            TaskType.SlideImportCore,
            TaskType.SlidePackagingCore,
        }, false);

        /// <summary>
        /// The partial name's casing differs from the other roles; lookups ignore case, so
        /// "Backend-MediaImport-Core" still matches.
        /// </summary>
        public static readonly BackendRole MediaImport = new BackendRole("Mediaimport", taskTypesInRole: new List<TaskType>
        {
            TaskType.MediaImportCore
        }, false);
		
        public static readonly BackendRole IntegrationMediaImport = new BackendRole("Integration-Mediaimport", taskTypesInRole: new List<TaskType>
        {
            TaskType.IntegrationMediaImportCore
        }, false);

        public static readonly BackendRole Viewer = new BackendRole("Encoder-Viewer", taskTypesInRole: new List<TaskType>
        {
            TaskType.ViewerEncodeCore,
        }, false);

        public static readonly BackendRole FastPath = new BackendRole("Encoder-Fastpath", taskTypesInRole: new List<TaskType>
        {
            TaskType.FastPathViewerEncodeCore,
        }, false);

        /// <summary>
        /// Resolves to "Backend-Packager-Media-Core", distinct from the legacy
        /// "Backend-Packager-Media"; names must stay distinct because name lookups expect exactly
        /// one match.
        /// </summary>
        public static readonly BackendRole Packager = new BackendRole("Packager-Media", taskTypesInRole: new List<TaskType>
        {
            TaskType.MediaPackagingCore
        }, false);

        /*** Non-debug-assert-checked roles. Eventually, all of these will be deprecated as part of Talmevel's roll-out of fine-grained backend roles. ***/

        /// <remarks>Removing this role from staging or production deployments will prevent viewers from downloading podcast (audio) files associated with viewer transcoding jobs.</remarks>
        public static readonly BackendRole EncoderLegacy = new BackendRole("Backend-Encoder", taskTypesInRole: new List<TaskType>
        {
            TaskType.UnisonEncode,
            TaskType.ViewerEncode
        }, true);

        public static readonly BackendRole EncoderPodcastTabletLegacy = new BackendRole("Backend-Encoder-Podcast-Tablet", taskTypesInRole: new List<TaskType>
        {
            TaskType.PodcastEncode,
            TaskType.TranscriptionPodcastEncode,
            TaskType.TabletEncode
        }, true);

        public static readonly BackendRole FastpathEncoderLegacy = new BackendRole("Backend-Encoder-Fastpath", taskTypesInRole: new List<TaskType>
        {
            TaskType.FastPathViewerEncode
        }, true);

        public static readonly BackendRole SlidePackagerLegacy = new BackendRole("Backend-Packager-Slide", taskTypesInRole: new List<TaskType>
        {
            TaskType.SlidePackaging,
            TaskType.UnisonPackaging
        }, true);

        public static readonly BackendRole MediaPackagerLegacy = new BackendRole("Backend-Packager-Media", taskTypesInRole: new List<TaskType>
        {
            TaskType.MediaPackaging
        }, true);

        public static readonly BackendRole RtjLegacy = new BackendRole("Backend-RTJ", taskTypesInRole: new List<TaskType>
        {
            TaskType.Merge,
            TaskType.Copy,
            TaskType.TransferUpload,
            TaskType.CompleteUpload,
            TaskType.EmbedTranscript,
            TaskType.ZoomSessionUpload,
            TaskType.WebexSessionUpload,
            TaskType.TeamsSessionUpload,
            TaskType.CopyFile,
        }, true);

        public static readonly BackendRole NrtjLegacy = new BackendRole("Backend-NRTJ", taskTypesInRole: new List<TaskType>
        {
            TaskType.DeleteEncodings,
            TaskType.DeleteUpload,
            TaskType.HumanTranscription,
            TaskType.ConvertToOnDemand,
            TaskType.DeleteBroadcastFiles,
            TaskType.DeleteTranscriptionFiles,
            TaskType.TranscriptionImport
        }, true);

        public static readonly BackendRole ExportLegacy = new BackendRole("Backend-Export", taskTypesInRole: new List<TaskType>
        {
            TaskType.DeleteSession
        }, true);

        /// <remarks>Removing this role from staging or production deployments will prevent Powerpoint text extraction.</remarks>
        public static readonly BackendRole OcrLegacy = new BackendRole("Backend-OCR", taskTypesInRole: new List<TaskType>
        {
            TaskType.OCR
        }, true);

        /// <summary>
        /// Legacy names are verbatim, so this role is named "MachineTranscription3" without the
        /// "Backend-" prefix the other legacy roles carry.
        /// </summary>
        public static readonly BackendRole MachineTranscription3Legacy = new BackendRole("MachineTranscription3", taskTypesInRole: new List<TaskType>
        {
            TaskType.MachineTranscription3
        }, true);

        public static readonly BackendRole MachineTranscription4Legacy = new BackendRole("Backend-MachineTranscription4", taskTypesInRole: new List<TaskType>
        {
            TaskType.MachineTranscription4
        }, true);
    }
}
