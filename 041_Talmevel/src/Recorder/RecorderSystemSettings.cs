using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Talmevel.Recorder
{
    /// <summary>
    /// The system settings an unelevated recorder hands to its elevated copy to save (IElevationDispatch.GetTask):
    /// each setting's name and serialized value.
    /// </summary>
    [DataContract]
    public class RecorderSystemSettings
    {
        [DataMember]
        public List<KeyValuePair<string, string>> SettingsList { get; set; } = new List<KeyValuePair<string, string>>();
    }
}
