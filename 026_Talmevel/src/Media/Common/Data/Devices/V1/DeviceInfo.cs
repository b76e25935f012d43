/*
 * Holds a device's class, name and a free-form JSON property bag, and derives WASAPI details from
 * that bag without serializing them.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
namespace Talmevel.Media.Common.Data.Devices.V1
{
    public class DeviceInfo
    {
        public string Class;
        public string Name;
        public JObject Properties;

        [JsonIgnore]
        public bool IsWasApi
        {
            get
            {
                JToken deviceApiToken;
                // True only when Properties exists and holds "device.api" as a string token equal
                // to "wasapi"; a missing key or a non-string token gives false.
                return (Properties != null && Properties.TryGetValue("device.api", out deviceApiToken) && deviceApiToken.Type == JTokenType.String && deviceApiToken.Value<string>() == "wasapi");
            }
        }

        [JsonIgnore]
        public string WasApiId
        {
            get
            {
                string id = null;
                JToken deviceIdToken;

                // Returns null unless the device is WASAPI and "device.strid" is a string token.
                if (IsWasApi && Properties.TryGetValue("device.strid", out deviceIdToken) && deviceIdToken.Type == JTokenType.String)
                {
                    id = deviceIdToken.Value<string>();
                }

                return id;
            }
        }
    }

}
