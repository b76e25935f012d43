using System;
using System.Runtime.Serialization;

namespace Talmevel.Server.Services.UCS
{
    /// <summary>
    /// The recorder of a trusted provider's upload, which a media import hands back with its results
    /// (MediaImportCoreProcessingResult.SetUcsRecorderData) and the service tasks carry. Nothing in the tree reads or sets
    /// a member of it, so it holds none.
    /// </summary>
    [Serializable]
    [DataContract]
    public class TrustedProviderRecorderInfo
    {
    }
}
