namespace Talmevel.Media.Composition.AudioSignals
{
	// The measures which can be used to aggregate multiple data readings of part or
	// all of a group of audio signals.
	public enum TimeWindowAggregationFunc
	{
		ArithmeticMean,
		Max,
	}
}
