using Newtonsoft.Json;

namespace Talmevel.Transcription.Common.Models
{
	// AutomaticSync JSON-RPC-ish methods on request level.
	internal class AutomaticSyncRequest
	{
        /// <summary>
        /// The JSON names are mapped to lowercase "method" and "params".
        /// </summary>
        [JsonProperty(PropertyName = "method")]
        public string Method;
        [JsonProperty(PropertyName = "params")]
        public AutomaticSyncParams Params;
    }

	// AutomaticSync JSON-RPC-ish request bodies, per-method.
    // AutomaticSync authentication
	internal class AutomaticSyncAuthParams : AutomaticSyncParams
	{
		/// <summary>
		/// These fields have no JsonProperty attributes, so they serialize under their C# names.
		/// </summary>
		public string PartnerType;
		public string CustomerID;
		public string CustomerSecret;
	}

	// AutomaticSync JSON-RPC-ish reply bodies, per-method.
	// Sample success body {"access_token":"qQqQqqQQqqQqQqqqqq"}
	internal class AutomaticSyncAuthResponse
	{
		public string access_token;
		/// <summary>
		/// Kept as a string rather than a number.
		/// </summary>
		public string expires_in;
		public string token_type;
	}
}
