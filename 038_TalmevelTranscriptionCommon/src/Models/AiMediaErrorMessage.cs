using System;

namespace Talmevel.Transcription.Common.Models
{
	// Sample error message format: "{"error_code":"400","error_message":"Fail to submit order:SubmitOrderAPI:LanguageID: Invalid language 000"}"
	internal class AiMediaErrorMessage
	{
        public string error_code;
        public string error_message;
        public string error;

        /// <summary>
        /// Prefers error_message and falls back to the generic error field, which can also be null.
        /// </summary>
        public string ErrorMessage => !String.IsNullOrEmpty(error_message) ? error_message : error;
    }
}
