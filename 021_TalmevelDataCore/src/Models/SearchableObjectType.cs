/*
 * Kinds of searchable object, serialized by data contract under a data namespace; every member has
 * an explicit number, so list order does not matter, but a number once given fixes its meaning.
 */
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Talmevel.Data")]
    public enum SearchableObjectType
    {
        /// <summary>
        /// Delivery is zero, so default(SearchableObjectType) and unset fields read as Delivery.
        /// </summary>
        [EnumMember]
        Delivery = 0,

        [EnumMember]
        Folder = 1,

        [EnumMember]
        Event = 2,

        [EnumMember]
        Signal = 3,

        [EnumMember]
        Session = 4,

        [EnumMember]
        Stream = 5,

        [EnumMember]
        Schedule = 6,

        [EnumMember]
        EventTarget = 7,

        [EnumMember]
        AclEntry = 8,

        [EnumMember]
        Segment = 9,

        [EnumMember]
        Property = 10,

        [EnumMember]
        SegmentProperty = 11,

        [EnumMember]
        Cut = 12,

        [EnumMember]
        DeliveryReference = 13,

        [EnumMember]
        AclGroupEntry = 14,

        [EnumMember]
        ASRCaption = 15,

        [EnumMember]
        OCROutput = 16,

        [EnumMember]
        Caption = 17,

        [EnumMember]
        SlideEvent = 18,

        [EnumMember]
        TranscriptionRequest = 19,

        [EnumMember]
        DeliveryFastPath = 20,

        [EnumMember]
        AccessControlPolicy = 21,

        [EnumMember]
        UserGroup = 22,

        [EnumMember]
        GroupMembership = 23,

        [EnumMember]
        IdProvider = 24,

        [EnumMember]
        UserProfile = 25,

        /// <summary>
        /// 26 is skipped between UserProfile at 25 and User at 27, so a received 26 matches no
        /// member.
        /// </summary>
        [EnumMember]
        User = 27,

        [EnumMember]
        ASREventTarget = 28,

        [EnumMember]
        OCREventTarget = 29,

        [EnumMember]
        Tag = 30,

        [EnumMember]
        TagReference = 31,

        /// <summary>
        /// A negative sentinel below the real kinds, which span 0 to 31; unlike Delivery, it is
        /// never what an unset field holds.
        /// </summary>
        [EnumMember]
        Dummy = -1
    }
}
