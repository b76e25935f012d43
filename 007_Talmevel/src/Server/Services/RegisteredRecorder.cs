/*
 * Declares WCF data contracts passed between the server and recorders or clients: a recorder
 * command and its result with state and storage figures, schedule information, stream
 * descriptions, a user record and a hosted session summary. Most of these types only hold data.
 * The user type also has two computed display strings. Only members marked DataMember are
 * serialized, so those two strings are rebuilt from the serialized name and email fields wherever
 * an instance is read.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ComponentModel;
using static Talmevel.Data.Logging.WCFLogProviders;

using Talmevel.Server.Services;
using Talmevel.Server.Services.UCS;

using Talmevel.Data;
using Talmevel.Data.Core.Models;
using Talmevel.Data.Public.Models;

namespace Talmevel.Server.Services
{
    /// <summary>
    /// Uses public fields rather than properties, which DataContractSerializer handles the same
    /// way; a member missing from incoming data stays at its default, such as Guid.Empty for
    /// SessionID or 0 for RecordingTimeoutSeconds.
    /// </summary>
    [DataContract]
    public class RegisteredRecorderCommand
    {
        [DataMember]
        public RegisteredRecorderCommandType CommandType;

        [DataMember]
        public Guid SessionID;

        [DataMember]
        public Guid SessionGroupID;

        [DataMember]
        public double RecordingTimeoutSeconds;
    }

    [DataContract]
    public class RegisteredRecorderCommandResult
    {
        [DataMember]
        public RegisteredRecorderCommandResultType CommandResult;

        [DataMember]
        public string CommandErrorDescription;

        /// <summary>
        /// Note: this refers only to free space, as such its a misnomer, however is referred to as that in 
        /// recorders so we're keeping the naming here.
        /// </summary>
        [DataMember]
        public Int64 SpaceFree;

        [DataMember]
        public double RecordingSecondsAvailable;

        [DataMember]
        public double CurrentRecordingLength;

        [DataMember]
        public RemoteRecorderState State;

        [DataMember]
        public string StateDescription;

        [DataMember]
        public Guid CurrentSession;

        [DataMember]
        public bool ConnectedToServer;

        #region API Version 4.5

        /// <summary>
        /// Nullable so the result can leave it unset; a message that omits this member deserializes
        /// to null rather than Guid.Empty.
        /// </summary>
        [DataMember]
        public Guid? DeliveryID;

        /// <summary>
        /// Obsolete only raises compiler warnings where code uses it; the DataMember attribute
        /// keeps it in the serialized contract.
        /// </summary>
        [DataMember, Obsolete]
        public bool? EnableUploadApi;

        #endregion
    }

    [DataContract]
    public class ScheduleInfo
    {
        [DataMember]
        public System.Collections.Generic.IEnumerable<SimpleScheduledRecordingEx>
            Schedule;

        [DataMember]
        public Dictionary<string, System.Guid> Folders;

        [DataMember]
        public string ExtendedInfo;
    }

    [DataContract]
    public class StreamInfo
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public Guid PublicID { get; set; }

        [DataMember]
        public StreamType StreamType { get; set; }

        [DataMember]
        public string Tag { get; set; }

        [DataMember]
        public bool IsBroadcast { get; set; }

        [DataMember]
        public DateTime? StartTime { get; set; }

        [DataMember]
        public Shared.MediaFileType MediaFileType { get; set; }

        [DataMember]
        public int? Width{ get; set; }

        [DataMember]
        public int? Height { get; set; }
    }

    /// <summary>
    /// Travels under the contract name CourseCastUser, so the CLR class name can change without
    /// affecting the wire format, but changing Name would break matching with the other side.
    /// </summary>
    [DataContract(Name = "CourseCastUser")]
    public class SimpleCourseCastUser
    {
        [DataMember]
        public string UserName { get; set; }
        [DataMember]
        public string FirstName { get; set; }
        [DataMember]
        public string LastName { get; set; }
        [DataMember]
        public string Email { get; set; }
        [DataMember]
        public bool MailLectureNotfications { get; set; }
        /// <summary>
        /// Not a DataMember, so it is computed on each read: FirstName "Ana" and LastName "Ruiz"
        /// give "Ana Ruiz", and a null part formats as empty, leaving a stray space.
        /// </summary>
        public string FullName { get { return string.Format("{0} {1}", FirstName, LastName); } }
        /// <summary>
        /// Writes the angle brackets as HTML entities, so "Ana Ruiz &amp;lt;x@y&amp;gt;" shows a
        /// bracketed address when rendered as HTML but shows the entities literally in plain text.
        /// </summary>
        public string EmailDisplayString { get { return string.Format("{0} &lt;{1}&gt;", FullName, Email); } }
    }

    [DataContract]
    public class HostedSession
    {
        [DataMember]
        public Guid PublicID { get; set; }
        [DataMember]
        public int InternalID { get; set; }
        [DataMember]
        public TimeSpan Duration { get; set; }
        [DataMember]
        public string Description { get; set; }
    }
}
