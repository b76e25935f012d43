/*
 * Holds one heat-map bucket as public fields, with a double start and three int counts.
 */
namespace Talmevel.Data.Core.Models
{
  public class HeatMapAnalytics
  {
    #region Properties

    public double /* real */ BucketStart;
    
    public  int /* int */ Views;
    
    public  int /* int32 */ Notes;
    
    public  int /* int32 */ Comments;
    
    #endregion
  }
}
