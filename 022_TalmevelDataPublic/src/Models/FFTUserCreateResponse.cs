using System;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Supplementary response data for a Guest (FFT) user creation request
    /// </summary>
    public class FFTUserCreateResponse : ModelBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public FFTUserCreateResponse()
            :base(ClassName)
        { }

        /// <summary>
        /// The type name for this model.
        /// </summary>
        public static readonly string ClassName = typeof(FFTUserCreateResponse).Name;

        /// <summary>
        /// Gets or sets a preauthenticated link that can be used to login as the new user
        /// Can be emailed or redirected to. Null if we are not the authentication provider
        /// </summary>
        public string PreauthenticatedLink { get; set; }

        /// <summary>
        /// The id of the user that was created. Empty if a user with the given email was found.
        /// </summary>
        public Guid UserId { get; set; }

        /// <summary>
        /// Set to true if a user with the given email already exists. UserId will be empty in this case
        /// </summary>
        public Boolean IsDuplicate { get; set; }
    }
}
