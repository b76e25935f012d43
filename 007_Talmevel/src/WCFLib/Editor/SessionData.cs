using System.Runtime.Serialization;

namespace Talmevel.WCFLib.Editor
{
    /// <summary>
    /// A session as the editor service hands it over for a delivery.
    /// </summary>
    [DataContract(Namespace = "http://services.talmevel.com")]
    public class SessionData
    {
    }
}
