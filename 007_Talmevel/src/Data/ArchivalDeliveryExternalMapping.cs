/*
 * Carries a pairing of an external context id with a delivery id, plus a multi-key flag, as a data
 * contract named DeliveryExternalMapping; members are set after construction.
 */
using System.Runtime.Serialization;

namespace Talmevel.Data
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Talmevel.Data.DB", Name = "DeliveryExternalMapping")]
    public class ArchivalDeliveryExternalMapping
    {
        [DataMember]
        public int ExternalContextId { get; set; }
        [DataMember]
        public int DeliveryId { get; set; }
        [DataMember]
        public bool IsMultiKey { get; set; }

        public ArchivalDeliveryExternalMapping()
        {
        }
    }
}
