/*
 * Carries one API token value as a public string field.
 */
namespace Talmevel.Transcription.Common.Models
{
    public class Cielo24ApiToken
    {
        public string ApiToken;
    }
}
