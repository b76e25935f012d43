using System;
using System.Linq;
using Talmevel.Common.Utilities;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Per-user completion figures for one delivery. This type is not a data contract, so it is not
    /// serialized through DataContractSerializer attributes.
    /// </summary>
    public class DeliveryUsersCompletion
    {
        /// <summary>
        /// Delivery id associated with completion.
        /// </summary>
        public Guid DeliveryId { get; set; }

        /// <summary>
        /// User Id associated with completion.
        /// </summary>
        public Guid UserId { get; set; }

        /// <summary>
        /// User name associated with completion.
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// Highest play position.
        /// </summary>
        public long? CompletionHighest { get; set; }

        /// <summary>
        /// The number of views from a person.
        /// </summary>
        public int? CompletionMiddle { get; set; }

        /// <summary>
        /// Indicates whether user has view content.
        /// </summary>
        public byte? CompletionLowest { get; set; }

        /// <summary>
        /// The most recent date and time that a video was viewed.
        /// </summary>
        public DateTime LastViewedDateTime { get; set; }

        /// <summary>
        /// The most recent view position as a percentage.
        /// </summary>
        public float? MostRecentViewPosition { get; set; }

        /// <summary>
        /// Completion percentage.
        /// </summary>
        public int? CompletionPercentage
        {
            // This value is computed on every read from the three completion fields and is never
            // stored.
            get
            {
                return CommonAnalyticsUtil.CalculateCompletionPercentage(this.CompletionHighest, this.CompletionMiddle, this.CompletionLowest);
            }
        }
    }
}
