using System;
using System.Runtime.Serialization;

namespace Talmevel.WCFLib.Editor
{
    /// <summary>
    /// A delivery as the editor service hands it over and takes it back.
    /// </summary>
    [DataContract(Namespace = "http://services.talmevel.com")]
    public class DeliveryData
    {
        /// <summary>
        /// The narrowest segment the editor leaves when it cuts or moves a segment's edges.
        /// </summary>
        public static readonly TimeSpan SegmentMinimumWidth = TimeSpan.FromSeconds(1);
    }
}
