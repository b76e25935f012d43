/*
 * Carries an optional provider type, instance name string and enabled flag for provider instances.
 */
namespace Talmevel.Data.Public.Filters
{
    public class TranscriptionProviderInstanceFilter
    {
        public TranscriptionProviderType? IsProviderType { get; set; }

        public string InstanceName { get; set; }

        public bool? IsEnabled { get; set; }
    }
}
