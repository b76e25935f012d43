/*
 * Describes one activity log record keyed by a Guid, passing its own class name to the base
 * constructor so that IsType and IsTypeName can recognise entries by that name.
 */
using Talmevel.Data.Public.Attributes;
using System;
using System.Xml.Serialization;

namespace Talmevel.Data.Public.Models
{
    [PagingSettings(DefaultPageSize = 100, MaxPageSize = 1000)]
    public class ActivityLogEntry : ModelBase<Guid>
    {
        public static readonly string ClassName = typeof(ActivityLogEntry).Name;

        /// <summary>
        /// Creates a new activity log entry.
        /// Only to be used by admins.
        /// </summary>
        public ActivityLogEntry() : base(ClassName) { }

        public string Action { get; set; }
        public string Argument { get; set; }
        public string Machine { get; set; }
        public Guid ObjectId { get; set; }
        public string ObjectType { get; set; }
        public DateTime Time { get; set; }
        public Guid? UserId { get; set; }
        public Guid? SessionId { get; set; }
        public string LogMessage { get; set; }
        public string UserKey { get; set; }

        /// <summary>
        /// Compares without regard to case or culture, so "activitylogentry" matches; a null name
        /// is never equal and returns false.
        /// </summary>
        public static bool IsTypeName(string typeName)
        {
            return string.Equals(typeName, ClassName, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// The model must not be null, because its TypeName is read directly.
        /// </summary>
        public static bool IsType(ModelBase model)
        {
            return IsTypeName(model.TypeName);
        }
    }
}
