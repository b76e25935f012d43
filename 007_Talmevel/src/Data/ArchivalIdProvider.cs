using System;
using Talmevel.Data.Public.Models;
using System.Runtime.Serialization;

namespace Talmevel.Data
{
    /// <summary>
    /// Represents a snapshot of an Id Provider as of when it was backed-up
    /// </summary>
    [ DataContract(Namespace="http://schemas.datacontract.org/2004/07/Talmevel.Data.DB", Name="IdProvider") ]
    public class ArchivalIdProvider
    {
        /// <summary >
        /// The unique ID for this id provider.
        /// IF YOU ADD A FIELD TO THIS CONTRACT - ADD IT TO StringifyIdProvider method in ArchivalDataSerializer.cs
        /// </summary>
        [ DataMember ]
        public int ID { get; set; }

        /// <summary>
        /// The affiliation ID for the affiliation of this id provider.
        /// </summary>
        [ DataMember ]
        public int AffiliationID { get; set; }

        /// <summary>
        /// The descriptive name of this id provider.
        /// </summary>
        [ DataMember ]
        public string Name { get; set; }

        /// <summary>
        /// The description of this id provider.
        /// </summary>
        [ DataMember ]
        public string Description { get; set; }

        /// <summary>
        /// The type of id provider
        /// </summary>
        [ DataMember ]
        public Talmevel.Data.Core.Models.IdProviderType idProviderType { get; set; }

        /// <summary >
        /// The Public ID of the db id provider object.
        /// </summary>
        [DataMember]
        public Guid PublicId { get; set; }
    }
}
