using System;

namespace Talmevel.Shared.Media.ProgressTracking
{
  /// <summary>
  /// Models an object that will report a computed <c>Progress</c> value between 0.0-1.0.
  /// 
  /// A progress reporter can also model itself as taking up some portion of the progress that occurs to accomplish the parent media object.
  /// <c>ProgressWeight</c> represents this relationship as a value between 0.0-1.0 where values outside this range should be interpreted as 0.0/1.0 respectively.
  /// ProgressWeight is a multiplier for this model's <c>Progress</c> value.
  /// 
  /// </summary>
  public interface IProgressReporter
  {
    /// <summary>
    /// Computes a double value representing the current progress of a process 
    /// </summary>
    double Progress { get; }

    /// <summary>
    /// A value in the range 0.0 to 1.0 weighting <c>Progress</c>, where <c>Progress</c> becomes a function of all objects being weighted.
    /// Where ProgressWeight's value is outside the range it should be clipped to the edge as in 
    /// weightedProgress = Perception.Clip(0.0,1.0, this.ProgressWeight) * this.Progress. 
    /// Do not autoweight remaining objects because the parent cannot be guaranteed to account for related child fields.
    /// </summary>
    double ProgressWeight { get; set; }
  }
}
