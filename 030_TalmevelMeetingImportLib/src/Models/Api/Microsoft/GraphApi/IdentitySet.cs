namespace Talmevel.MeetingImport.Lib.Models.Api.Microsoft.GraphApi
{
    /// <summary>
    /// An individual person, application, or organization.
    /// This piece of Graph API exchange was redundant for our uses.
    /// </summary>
    public class IdentitySet
    {
        /// <summary>
        /// The person this identity represents.
        /// </summary>
        public Identity user { get; set; }

        /// <summary>
        /// The application responsible for generating the operation.
        /// </summary>
        public Identity application { get; set; }
    }
}
