namespace Talmevel.Transcription.Common.Models
{
    // Sample response {"job_id":"6df5971a-7c4e-4d91-805d-473408a3ccd9","external_id":"8ebdc7e9-0d3b-45f3-bec7-654ecc267cc0"}
    internal class VerbitBasicResponse
    {
        /// <summary>
        /// Returned from NewJob.
        /// </summary>
        public string job_id;
        /// <summary>
        /// Set by us in RequestTranscript.
        /// </summary>
        public string external_id;
    }
}
