using System.Runtime.Serialization;

namespace Talmevel.Shared.ObjectModel.V1.Projects
{
    /// <summary>
    /// Indicates whether the project reference represents a project layer or a splice
    /// </summary>
    [DataContract]
    public enum ProjectReferenceType
    {
        /// <summary>
        /// These values are set by hand; keep them fixed when adding a kind.
        /// </summary>
        [EnumMember]
        Layer = 0,

        [EnumMember]
        Splice = 1,

        /// <summary>
        /// A new reference kind takes 3.
        /// </summary>
        [EnumMember]
        SpliceByReference = 2,
        Session = 3,
        Delivery = 4,
        DeliveryNoSessionContent = 5
    }
}
