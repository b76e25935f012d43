using System.Runtime.Serialization;

namespace Talmevel.WCFLib.Editor
{
    /// <summary>
    /// A delivery named in the editor service's create, copy and rename calls.
    /// </summary>
    [DataContract(Namespace = "http://services.talmevel.com")]
    public class DeliveryReference
    {
    }
}
