/*
 * Carries an optional provider type, white-label flag and provider type name string.
 */
namespace Talmevel.Data.Public.Filters
{
    public class TranscriptionProviderFilter
    {
        public TranscriptionProviderType? ProviderType { get; set; }

        public bool? IsWhiteLabel { get; set; }

        public string ProviderTypeName { get; set; }
    }
}
