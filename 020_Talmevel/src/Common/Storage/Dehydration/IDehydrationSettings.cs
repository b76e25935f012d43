/*
 * A mutable pair of affiliation id and the dehydration strategy to apply.
 */
namespace Talmevel.Common.Storage.Dehydration
{
    public interface IDehydrationSettings
    {
        int AffiliationId { get; set; }
        DehydrationStrategy Strategy { get; set; }
    }
}
