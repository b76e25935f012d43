/*
 * Content kinds a prefix mapping covers, serialized by data contract under the contract name
 * PrefixMappingType; values start at one, so zero, the default, matches no member.
 */
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    [DataContract(Name = "PrefixMappingType")]
    public enum PrefixMappingType
    {
        [EnumMember]
        StreamDataContent = 1,

        [EnumMember]
        StreamWebContent = 2,

        [EnumMember]
        ReferenceStreamWebContent = 3,

        [EnumMember]
        EventTargetDataContent = 4,

        [EnumMember]
        EventTargetWebContent = 5,

        [EnumMember]
        DeliveryWebContent = 6,

        [EnumMember]
        QuestionListContent = 7,
    }
}
