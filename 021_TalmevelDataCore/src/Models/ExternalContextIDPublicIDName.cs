using System;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// A class to hold an returned ExternalContextIDPublicIDName
    /// </summary>
    public class ExternalContextIDPublicIDName
    {
        /// <summary>
        /// Gets or sets the externalContext.
        /// </summary>
        /// <value>The externalContext.</value>
        public string ExternalContext { get; set; }

        /// <summary>
        /// Gets or sets the ID.
        /// </summary>
        /// <value>The ID.</value>
        public int ID { get; set; }

        /// <summary>
        /// Gets or sets the public ID.
        /// </summary>
        /// <value>The group public ID.</value>
        public Guid GroupPublicID { get; set; }

        /// <summary>
        /// Gets or sets the groupName.
        /// </summary>
        /// <value>The group name</value>
        public string GroupName { get; set; }
    }
}
