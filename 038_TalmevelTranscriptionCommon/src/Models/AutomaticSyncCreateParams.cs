namespace Talmevel.Transcription.Common.Models
{
	// AutomaticSync JSON-RPC-ish request bodies, per-method.
    internal class AutomaticSyncCreateParams : AutomaticSyncParams
	{
        // Optional
        public string Description;
        // Required
        public string App;
        // Required
        public string Language;
        // Required.  HaveTrans 'Y' if a transcript has been provided, 'N' otherwise.
        public string HaveTrans;
	}

	// AutomaticSync JSON-RPC-ish reply bodies, per-method.
	internal class AutomaticSyncCreateResponse
	{
		/// <summary>
		/// Id of the created job.
		/// </summary>
		public string new_id;
	}
}
