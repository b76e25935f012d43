namespace Talmevel.Transcription.Common.Models
{
	// Sample success message body: "{"access_token": "<access-token>"}"
	// Sample error message body: "{"error": "invalid_grant","error_description": "Account is deactivated"}"
	internal class AiMediaOauthResponse
	{
		/// <summary>
		/// An error reply has no access_token, so the field stays null instead of causing a parse
		/// failure.
		/// </summary>
		public string access_token;
	}
}
