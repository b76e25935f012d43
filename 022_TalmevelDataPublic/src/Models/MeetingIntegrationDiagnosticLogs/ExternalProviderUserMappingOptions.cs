namespace Talmevel.Data.Public.Models.MeetingIntegrationDiagnosticLogs
{
    /// <summary>
    /// The external provider user mapping options for a session group (used by Meeting Import) 
    /// </summary>
    public class ExternalProviderUserMappingOptions
    {
        /// <summary>
        /// The user mapping type. Used by Meeting Import to determine how a user can be associated to a talmevel account. 
        /// </summary>
        public UserMappingType UserMappingType { get; set; }

        /// <summary>
        /// Used by Meeting Import REGEX mappings to determine if a external providers user login value matches a regex
        /// </summary>
        public string UserEmailMatchRegex { get; set; }

        /// <summary>
        /// Used by Meeting Import REGEX mapping to transform a value before attempting a user name match
        /// </summary>
        public string UserNameRegexTransform { get; set; }

        /// <summary>
        /// Used by Meeting Import REGEX mapping to determine if a user name matches a regex
        /// </summary>
        public string UserNameMatchRegex { get; set; }

        /// <summary>
        /// Used by Meeting Import REGEX mapping to transform a value before attempting to find a user by external provider user identifier
        /// </summary>
        public string UserEmailRegexTransform { get; set; }
    }
}
