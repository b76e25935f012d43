namespace Talmevel.Shared.ObjectModel.V1
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Base class for top-level objects (destined for REST or OMWS).
    /// </summary>
    [DataContract(IsReference = true)]
    public abstract class TalmevelObject
    {
        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        [DataMember]
        public Guid Id { get; set; }
    }
}
