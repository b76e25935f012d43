/*
 * Creation data that ties a task to an affiliation and, optionally, to a set of session public
 * ids.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Talmevel.Common;

namespace Talmevel.Server.Services
{
    [DataContract(IsReference = true)]
    public class NullTaskCreationData : ServiceTaskCreationData
    {
        /// <summary>
        /// The remapping flag is fixed to false here, unlike the session-based types that let the
        /// caller choose it.
        /// </summary>
        public NullTaskCreationData(int affiliationId) : base(affiliationId, taskTypeRemappingSupported: false)
        {
        }

        /// <summary>
        /// Public IDs of Sessions associated with task
        /// </summary>
        [DataMember]
        public IEnumerable<Guid> AssociatedSessionPublicIDs { get; set; }
    }
}
