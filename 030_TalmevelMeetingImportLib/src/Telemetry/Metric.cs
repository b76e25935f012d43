using System;
using System.Collections.Generic;

namespace Talmevel.Telemetry
{
    /// <summary>
    /// One measured value. includePodName adds the machine as a dimension, for values that differ between machines;
    /// how a metrics store would aggregate the value (useRollingCounter, useMovingAverage) does not matter to the log
    /// it is written to here.
    /// </summary>
    public class Metric
    {
        public Metric(string name, double value, bool useRollingCounter, bool useMovingAverage, bool includePodName, List<Dimension> dimensions)
        {
            Name = name;
            Value = value;
            Dimensions = new List<Dimension>(dimensions ?? new List<Dimension>());
            if (includePodName)
            {
                Dimensions.Add(new Dimension("Pod", Environment.MachineName));
            }
        }

        public string Name { get; }

        public double Value { get; }

        public List<Dimension> Dimensions { get; }
    }
}
