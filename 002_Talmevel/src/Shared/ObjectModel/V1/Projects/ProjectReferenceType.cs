using System.Runtime.Serialization;

namespace Talmevel.Shared.ObjectModel.V1.Projects
{
    /// <summary>
    /// A constant representing the reference type
    /// </summary>
    [DataContract]
    public enum ProjectReferenceType
    {
        /// <summary>
        /// The reference is to a layer
        /// </summary>
        [EnumMember]
        Layer = 0,

        /// <summary>
        /// The reference is to a splice
        /// </summary>
        [EnumMember]
        Splice = 1,

        /// <summary>
        /// The reference is to a splice by reference
        /// </summary>
        [EnumMember]
        SpliceByReference = 2,
    }
}
