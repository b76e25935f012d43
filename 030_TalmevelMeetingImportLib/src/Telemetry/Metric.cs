using System;
using System.Collections.Generic;

namespace Talmevel.Telemetry
{
    /// <summary>
    /// One measured value. A rolling counter sums many values a second; a moving average smooths them;
    /// includePodName adds the machine as a dimension, for values that differ between machines.
    /// </summary>
    public class Metric
    {
        public Metric(string name, double value, bool useRollingCounter, bool useMovingAverage, bool includePodName, List<Dimension> dimensions)
        {
            Name = name;
            Value = value;
            UseRollingCounter = useRollingCounter;
            UseMovingAverage = useMovingAverage;
            Dimensions = new List<Dimension>(dimensions ?? new List<Dimension>());
            if (includePodName)
            {
                Dimensions.Add(new Dimension("Pod", Environment.MachineName));
            }
        }

        public string Name { get; }

        public double Value { get; }

        public bool UseRollingCounter { get; }

        public bool UseMovingAverage { get; }

        public List<Dimension> Dimensions { get; }
    }
}
