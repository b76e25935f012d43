using System;
using System.Runtime.Serialization;

namespace Talmevel.Shared.ObjectModel.V1
{
    /// <summary>
    /// Base class for any object that is persisted in the Talmevel data model.
    /// </summary>
    [Serializable]
    [DataContract(IsReference = true)]
    public abstract class TalmevelObject
    {
        /// <summary>
        /// Gets or sets the ID of this instance.
        /// </summary>
        [DataMember]
        public Guid Id { get; set; }
    }
}
