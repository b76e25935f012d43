using System;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// defines an interface for getting event data
    /// </summary>
    public interface IDataEvent
    {
        /// <summary>
        /// Gets or sets the public id of the event
        /// </summary>
        Guid PublicId { get; set; }

        /// <summary>
        /// Gets or sets the data of the event
        /// </summary>
        string Data { get; set; }

        /// <summary>
        /// Content store object associated with the event
        /// </summary>
        Guid? EventTargetPublicId { get; set; }
    }
}
