using System;
using Talmevel.Data.Public.Attributes;
using NJsonSchema.Annotations;
using Newtonsoft.Json;
using Talmevel.Data.Public.Models.MeetingIntegration;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Model object for sharing MeetingIntegration for External Providers
    /// </summary>
    public class MeetingIntegrationEntityWithoutTokens : ModelBase<Guid>
    {
        /// <summary>
        /// The type name for this model.
        /// </summary>
        public static readonly string ClassName = typeof(MeetingIntegrationEntityWithoutTokens).Name;

        /// <summary>
        /// Gets or sets the AffiliationId of the meeting integration entity
        /// </summary>
        public int AffiliationId { get; set; }

        /// <summary>
        /// Gets or sets the ExternalProviderPublicId of the meeting integration entity
        /// </summary>
        public Guid ExternalProviderPublicId { get; set; }

        /// <summary>
        /// Gets or sets the MeetingIntegrationEntityValue of the meeting integration entity. It is typically an id that is provided by the external provider 
        /// that has semantic meaning to them such as a Microsoft Teams team id.
        /// </summary>
        public string MeetingIntegrationEntityValue { get; set; }

        /// <summary>
        /// Gets or sets the ParentMeetingIntegrationEntityValue of the meeting integration entity such as and webinar host email
        /// </summary>     
        public string ParentMeetingIntegrationEntityValue { get; set; }

        /// <summary>
        /// MeetingIntegrationEntityType of the Meeting Integration Entity
        /// </summary>     
        public MeetingIntegrationEntityType MeetingIntegrationEntityType { get; set; }

        /// <summary>
        /// Gets or sets the MeetingIntegrationStatus of the meeting integration entity
        /// </summary>
        public ExternalProviderMeetingIntegrationStatus MeetingIntegrationStatus { get; set; }

        /// <summary>
        /// Gets or sets the UserId of the meeting integration entity
        /// </summary>
        public Guid? UserId { get; set; }

        /// <summary>
        /// Gets or sets the default session group public id of the meeting integration entity
        /// </summary>
        public Guid? DefaultSessionGroupPublicId { get; set; }

        /// <summary>
        /// Gets or sets the default session group long name of the meeting integration entity
        /// </summary>
        public string DefaultSessionGroupLongName { get; set; }

        /// <summary>
        /// Gets and sets the PublicId of the meeting integration entity
        /// </summary>
        public Guid PublicId { get; set; }

        /// <summary>
        /// Gets and sets the Title of the Meeting Integration
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Gets and sets the LastPollingTime of the Meeting Integration
        /// </summary>
        public DateTime? LastPollingTime { get; set; }

        /// <summary>
        /// Returns true if the given typeName is the same as this class.
        /// </summary>
        public static bool IsTypeName(string typeName)
        {
            // The comparison ignores case, and a null typeName returns false.
            return string.Equals(typeName, ClassName, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Returns true if the given <see cref="ModelBase"/> has the same type name as this class.
        /// </summary>
        public static bool IsType(ModelBase model)
        {
            // The model must not be null, because its TypeName is read directly.
            return IsTypeName(model.TypeName);
        }

        /// <summary>
        /// Produces a MeetingIntegrationEntityWithoutTokens
        /// </summary>
        public static MeetingIntegrationEntityWithoutTokens BuildFromMeetingIntegration(MeetingIntegrationEntity meetingIntegrationEntity)
        {
            // Only the listed members are copied into a new object. Title is not set here and
            // stays null. LastPollingTime comes from the entity's DeltaTimestamp. A null entity
            // throws NullReferenceException.
            return new MeetingIntegrationEntityWithoutTokens
            {
                AffiliationId = meetingIntegrationEntity.AffiliationId,
                ExternalProviderPublicId = meetingIntegrationEntity.ExternalProviderPublicId,
                MeetingIntegrationEntityValue = meetingIntegrationEntity.MeetingIntegrationEntityValue,
                MeetingIntegrationEntityType = meetingIntegrationEntity.MeetingIntegrationEntityType,
                MeetingIntegrationStatus = meetingIntegrationEntity.MeetingIntegrationStatus,
                UserId = meetingIntegrationEntity.UserId,
                DefaultSessionGroupPublicId = meetingIntegrationEntity.DefaultSessionGroupPublicId,
                DefaultSessionGroupLongName = meetingIntegrationEntity.DefaultSessionGroupLongName,
                PublicId = meetingIntegrationEntity.PublicId,
                LastPollingTime = meetingIntegrationEntity.DeltaTimestamp,
                ParentMeetingIntegrationEntityValue = meetingIntegrationEntity.ParentMeetingIntegrationEntityValue,
            };
        }
    }
}
