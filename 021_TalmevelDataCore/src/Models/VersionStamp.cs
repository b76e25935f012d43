/*
 * Change sets grouped in the nested Changes namespace, each listing items to add, update or
 * delete. KnownType attributes name the concrete classes a data contract serializer may meet
 * behind the interface-typed lists. DeliveryReferenceChanges deletes by Guid, while StreamChanges
 * deletes through IStreamDelete objects. DeliveryReferenceCreateCut is a start and duration pair,
 * both doubles.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    namespace Changes
    {
        #region DeliveryReferenceChanges

        /// <summary>
        /// Changes to resources a user has access to.
        /// </summary>
        [KnownType(typeof(DeliveryReference.Read))]
        public class DeliveryReferenceChanges
        {
            [DataMember]
            public IList<IDeliveryReferenceCreate> ToAdd { get; set; }

            [DataMember]
            public IList<IDeliveryReferenceUpdate> ToUpdate { get; set; }

            [DataMember]
            public IList<System.Guid> ToDelete { get; set; }
        }

        public class DeliveryReferenceCreateCut
        {
            public double Start { get; set; }
            public double Duration { get; set; }
        }

        #endregion

        #region StreamChanges

        [DataContract]
        [KnownType(typeof(Stream.Create))]
        [KnownType(typeof(Stream.Delete))]
        public class StreamChanges
        {
            [DataMember]
            public IList<IStreamCreate> ToAdd { get; set; }

            [DataMember]
            public IList<IStreamDelete> ToDelete { get; set; }
        }

        #endregion
    }
}
