namespace Talmevel.Transcription.Common.Models
{
	/// <summary>
	/// Every Verbit request body carries the version and key in its JSON.
	/// </summary>
	internal class VerbitBaseRequest
	{
		/// <summary>
		/// The API version specified.
		/// </summary>
		public string v;
        /// <summary>
        /// Account associated key.
        /// </summary>
        public string api_token;
	}
}
