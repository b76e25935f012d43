/*
 * Records one checkout against a broadcast's segment sequence as a data contract: which broadcast
 * and sequence number it covers, whether it has been processed, and an optional time and key for
 * the checkout. The CheckoutTime accessors are the only ones in this class that fix time zone
 * tags. DataContractSerializer writes the private fields straight from the payload, so the getter
 * repeats the setter's normalization to correct values that arrived by deserialization on first
 * read.
 */
using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class HlsBroadcastIndexWriteCheckout
    {
        [DataMember]
        private HlsBroadcastIndexWriteCheckoutExtendedProperties extendedProperties = new HlsBroadcastIndexWriteCheckoutExtendedProperties();

        public HlsBroadcastIndexWriteCheckoutExtendedProperties ExtendedProperties
        {
            get { return this.extendedProperties; }
            set { this.extendedProperties = value; }
        }

        [DataContract]
        public class HlsBroadcastIndexWriteCheckoutExtendedProperties
        {}
        [DataMember]
        private int _BroadcastID;

        public int BroadcastID
        {
            get
            {
                return _BroadcastID;
            }
            set
            {
                _BroadcastID = value;
            }
        }

        [DataMember]
        private int _SegmentSequence;

        public int SegmentSequence
        {
            get
            {
                return _SegmentSequence;
            }
            set
            {
                _SegmentSequence = value;
            }
        }

        [DataMember]
        private bool _IsProcessed;

        public bool IsProcessed
        {
            get
            {
                return _IsProcessed;
            }
            set
            {
                _IsProcessed = value;
            }
        }

        [DataMember]
        private DateTime? _CheckoutTime;

        public DateTime? CheckoutTime
        {
            get
            {
                // SpecifyKind changes only the Kind tag, not the ticks: an Unspecified 10:00
                // becomes 10:00 Utc with no shift, while Local and Utc values and null pass
                // through unchanged. The result is written back, so later reads skip this branch.
                if ((_CheckoutTime != null) && (_CheckoutTime.Value.Kind == DateTimeKind.Unspecified))
                {
                    _CheckoutTime = DateTime.SpecifyKind(_CheckoutTime.Value, DateTimeKind.Utc);
                }

                return _CheckoutTime;
            }
            set
            {
                _CheckoutTime = value;

                if ((_CheckoutTime != null) && (_CheckoutTime.Value.Kind == DateTimeKind.Unspecified))
                {
                    _CheckoutTime = DateTime.SpecifyKind(_CheckoutTime.Value, DateTimeKind.Utc);
                }
            }
        }

        [DataMember]
        private Guid? _CheckoutKey;

        public Guid? CheckoutKey
        {
            get
            {
                return _CheckoutKey;
            }
            set
            {
                _CheckoutKey = value;
            }
        }
    }
}
