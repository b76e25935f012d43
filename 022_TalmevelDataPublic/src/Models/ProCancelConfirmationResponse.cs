using System;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// A response model for a pro cancel confirmation, which contains information about sessions that were deleted on cancel
    /// </summary>
    public class ProCancelConfirmationResponse : ModelBase
    {
        /// <summary>
        /// Field containing ClassName.
        /// </summary>
        public static readonly string ClassName = typeof(ProCancelConfirmationResponse).Name;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProCancelConfirmationResponse" /> class.
        /// </summary>
        public ProCancelConfirmationResponse() : 
            base(ClassName) 
        { }

        /// <summary>
        /// Gets or sets the number of sessions deleted
        /// </summary>
        public int NumberOfDeletedSessions { get; set; }
        /// <summary>
        /// Gets or sets the total hours of the sessions that were deleted
        /// </summary>
        public double DurationOfDeletedSessions { get; set; }
        /// <summary>
        /// Gets or sets the userId whose sessions were deleted
        /// </summary>
        public Guid UserId { get; set; }
    }
}
