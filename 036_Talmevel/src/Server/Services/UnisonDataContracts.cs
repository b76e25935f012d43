/*
 * Declares an attribute that ties a class to an enum type, a base resource name and parsed task
 * type ids, along with a mail sub-state code and the data contract for a Unison thumbnail.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Talmevel.Server.Services
{
    /// <summary>
    /// AllowMultiple lets one class carry several mappings.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class ServiceTaskResourceMappingAttribute : Attribute
    {
        public ServiceTaskResourceMappingAttribute(Type enumType, string baseResourceName, params string[] taskTypeIDStrings)
        {
            this.EnumType = enumType;
            this.BaseResourceName = baseResourceName;
            // Select is deferred, so each string is parsed into a Guid every time TaskTypeIDs is
            // enumerated, and a malformed string throws FormatException then rather than here.
            this.TaskTypeIDs = taskTypeIDStrings.Select(current => new Guid(current));
        }

        public Type EnumType
        {
            get;
            private set;
        }

        public string BaseResourceName
        {
            get;
            private set;
        }

        public IEnumerable<Guid> TaskTypeIDs { get; private set; }
    }

    public static class SendMailTaskSubState
    {
        public static readonly int InvalidToFieldFailure = 501;
    }


    /// <summary>
    /// DataContract for a Unison thumbnail
    /// </summary>
    [DataContract]
    public class UnisonThumbnail
    {
        [DataMember]
        public string Filename;
        [DataMember]
        public TimeSpan Time;

        /// <summary>
        /// Used for deserialization
        /// </summary>
        [Obsolete("Required for JSON deserialization. Use the init values ctor instead.")]
        public UnisonThumbnail()
        {
        }

        /// <summary>
        /// The object key is stored as Filename, paired with the thumbnail's time offset.
        /// </summary>
        public UnisonThumbnail(string objectKey, TimeSpan thumbTimeOffset)
        {
            this.Filename = objectKey;
            this.Time = thumbTimeOffset;
        }
    }
}
