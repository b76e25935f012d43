namespace Talmevel.Data.Core.Filters
{
    /// <summary>
    /// Filter for DeliveryListItems by criteria other than parent and position
    /// </summary>
    public class DeliveryListItemFilter
    {
    }
}
