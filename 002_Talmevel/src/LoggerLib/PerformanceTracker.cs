using System;
using System.Diagnostics;
using Talmevel.Log.Application;
using Talmevel.Shared;

namespace Talmevel.LoggerLib
{
    using Settings = Talmevel.Shared.Settings;

    /// <summary>
    /// Use for recording performance metrics
    /// Resulting entries can be seen in Performance Monitor under our custom "Talmevel Counters" category (if the user has admin rights and has been running for a while after UsePerformanceCounters was set to true)
    /// Each entry records an average and has a corresponding "Base" to use when computing averages properly. It also records number of calls.
    /// In general you should configure a performance monitor graph to record both the val and the corresponding base.
    ///   To compute the avg: val / base
    /// </summary>
    public class PerformanceTracker
    {
        /// <summary>
        /// Call at installation time in order to initialize a perf categories and performance counters on the current machine.
        /// </summary>
        public static void Setup()
        {
            // This does nothing unless the setting is enabled. Creating a counter category
            // requires administrator rights.
            if (Settings.Default.UsePerformanceCounters)
            {

                // Deleting and recreating the category means that adding or renaming a TrackerId
                // member takes effect, but existing counter values are lost.
                if (PerformanceCounterCategory.Exists(CategoryName))
                {
                    PerformanceCounterCategory.Delete(CategoryName);
                }

                CounterCreationDataCollection counterDataCollection = new CounterCreationDataCollection();

                foreach (string trackerIdName in Enum.GetNames(typeof(TrackerId)))
                {
                    string counterAvgName = string.Format("{0} Average", trackerIdName);
                    string counterBaseName = string.Format("{0} Average Base", trackerIdName);
                    string counterCallsAvgName = string.Format("{0} Num Calls Average", trackerIdName);
                    string counterCallsBaseName = string.Format("{0} Num Calls Average Base", trackerIdName);
                    string counterRateName = string.Format("{0} Rate", trackerIdName);

                    counterDataCollection.Add(new CounterCreationData(counterAvgName, counterAvgName, PerformanceCounterType.AverageTimer32));
                    counterDataCollection.Add(new CounterCreationData(counterBaseName, counterBaseName, PerformanceCounterType.AverageBase));
                    // The Num Calls counters average plain counts, not times.
                    counterDataCollection.Add(new CounterCreationData(counterCallsAvgName, counterCallsAvgName, PerformanceCounterType.AverageCount64));
                    counterDataCollection.Add(new CounterCreationData(counterCallsBaseName, counterCallsBaseName, PerformanceCounterType.AverageBase));
                    counterDataCollection.Add(new CounterCreationData(counterRateName, counterRateName, PerformanceCounterType.NumberOfItems64));
                }

                // In each group of five, every AverageBase counter directly follows its
                // average counter. Windows pairs a base counter with the counter created
                // just before it, so this order must be kept.
                PerformanceCounterCategory.Create(CategoryName, CategoryHelp, PerformanceCounterCategoryType.SingleInstance, counterDataCollection);
            }
        }

        /// <summary>
        /// Constructor. Begins recording the passed in trackerId. Be sure to call Stop() before the object falls of the stack.
        /// </summary>
        /// <param name="id"></param>
        public PerformanceTracker(TrackerId id)
        {
            try
            {
                // The id is assigned after Start. If Start threw, id would keep its default value.
                stopwatch.Start();
                this.id = id;
            }
            catch (Exception ex)
            {
                Logger.Log(EventDefinition.PerformanceTracker_Ctor, ex, id);
            }
        }

        /// <summary>
        /// Call to stop the timer etc.
        /// </summary>
        public void Stop()
        {
            Stop(1);
        }

        /// <summary>
        /// Alternate stop method to be used when each recording operation is actually operating over multiple calls, such as one call -> 100 api requests.
        /// In this case, we pass in numCalls where numCalls = 100. This goes into a counter that is updated with average calls into the Avg Numcall Counter metric.
        /// </summary>
        /// <param name="numCalls"></param>
        public void Stop(int numCalls)
        {
            try
            {
                stopwatch.Stop();

                string counterName = Enum.GetName(typeof(TrackerId), id);

                // Counters are skipped silently when the category is missing, for example when
                // Setup was never run with administrator rights.
                if (Settings.Default.UsePerformanceCounters && PerformanceCounterCategory.Exists(CategoryName))
                {
                    try
                    {
                        string counterAvgName = string.Format("{0} Average", counterName);
                        string counterBaseName = string.Format("{0} Average Base", counterName);
                        string counterCallsAvgName = string.Format("{0} Num Calls Average", counterName);
                        string counterCallsBaseName = string.Format("{0} Num Calls Average Base", counterName);
                        string counterRateName = string.Format("{0} Rate", counterName);


                        using (PerformanceCounter counter = new PerformanceCounter(CategoryName, counterAvgName, false))
                        using (PerformanceCounter counterBase = new PerformanceCounter(CategoryName, counterBaseName, false))
                        using (PerformanceCounter counterCallsAvg = new PerformanceCounter(CategoryName, counterCallsAvgName, false))
                        using (PerformanceCounter counterCallsBase = new PerformanceCounter(CategoryName, counterCallsBaseName, false))
                        using (PerformanceCounter counterRate = new PerformanceCounter(CategoryName, counterRateName, false))
                        {
                            // RawValue read-then-write is not atomic, so concurrent Stop calls can
                            // lose increments. Elapsed time is added in Stopwatch ticks, the units
                            // AverageTimer32 expects.
                            counter.RawValue = counter.RawValue + stopwatch.ElapsedTicks;
                            counterBase.RawValue = counterBase.RawValue + 1;
                            // The value is divided by the base in the counter view. For example,
                            // Stop(100) and then Stop(1) gives an average of (100+1)/2 = 50.5
                            // calls.
                            counterCallsAvg.RawValue = counterCallsAvg.RawValue + numCalls;
                            counterCallsBase.RawValue = counterCallsBase.RawValue + 1;
                            counterRate.RawValue = counterRate.RawValue + 1;
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Log(EventDefinition.PerformanceTracker_Stop_WritePerfCounterFail, ex, id);  
                    }
                }

                if (Settings.Default.LogPerformanceMetrics)
                {
                    // When LogPerformanceMetrics is set, the elapsed milliseconds are logged
                    // whether or not the counters are used.
                    Logger.Log(EventDefinition.PerformanceTracker_LogEntry, counterName, stopwatch.ElapsedMilliseconds);
                }
            }
            catch (Exception ex)
            {
                Logger.Log(EventDefinition.PerformanceTracker_Stop_StopPerfCounterFail, ex, id);
            }
            
        }

        /// <summary>
        /// Each instance times exactly one interval. Calling Stop twice adds the same elapsed time
        /// again.
        /// </summary>
        private Stopwatch stopwatch = new Stopwatch();

        private TrackerId id;

        public const string CategoryName = "Talmevel Counters";
        public const string CategoryHelp = "Instrumentation for Talmevel Metrics";
    }    
}
