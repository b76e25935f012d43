namespace Talmevel.Tasks.Queue
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// The priority of a message in the queue
    /// </summary>
    public class Priority
    {
        private Priority(int index, string prefix)
        {
            this.Index = index;
            this.Prefix = prefix;
        }

        public static Priority FromPriorityIndex(int priorityIndex)
        {
            // Only indices 0 to 4 are mapped. DeadLetter (-32768) or any other value throws
            // KeyNotFoundException.
            return Priority.PrioritiesByIndex[priorityIndex];
        }

        public static Priority FromJobPriority(int jobPriority)
        {

            var priority = Idle;
            // Values above 100 map to Urgent, 1 to 100 to High, and 0 to Normal. Values from -1 to
            // -100 map to Low, and anything below -100 stays Idle.
            if (jobPriority > 100)
            {
                priority = Urgent;
            }
            else if (jobPriority > 0)
            {
                priority = High;
            }
            else if (jobPriority > -1)
            {
                priority = Normal;
            }
            else if (jobPriority >= -100)
            {
                priority = Low;
            }
            return priority;
        }

        /// <summary>
        /// The dead-letter priority is not to be used to send messages, it's reserved to
        /// address messages in the dead-letter queue
        /// </summary>
        public static readonly Priority DeadLetter = new Priority(index: -32768, prefix: "deadletter");

        /// <summary>
        /// The most urgent priority, messages get dequeued ahead of anything else
        /// </summary>
        public static readonly Priority Urgent = new Priority(index: 4, prefix: "Urgent");

        /// <summary>
        /// Messages sent with this priority get dequeued after every urgent priority message goes
        /// </summary>
        public static readonly Priority High = new Priority(index: 3, prefix: "High");

        /// <summary>
        /// Messages sent with this priority get dequeued last when they reach the top of the queue
        /// </summary>
        public static readonly Priority Normal = new Priority(index: 2, prefix: "Normal");

        /// <summary>
        /// Watched folders will send tasks at this priority level
        /// </summary>
        public static readonly Priority Low = new Priority(index: 1, prefix: "Low");

        /// <summary>
        /// Priority used for watchdog tasks
        /// </summary>
        public static readonly Priority Idle = new Priority(index: 0, prefix: "Idle");

        /// <summary>
        /// The total number of elements in this enum
        /// </summary>
        public const int NumberOfElements = 5;

        /// <summary>
        /// ID integer
        /// </summary>
        public int Index;

        /// <summary>
        /// Prefix string
        /// </summary>
        public string Prefix;

        /// <summary>
        /// List of all instances of the class
        /// </summary>
        public static IReadOnlyList<Priority> AllPriorities => LazyAllPriorities.Value;

        /// <summary>
        /// AllPriorities includes DeadLetter, while OrderedPriorities and PrioritiesByIndex leave
        /// it out.
        /// </summary>
        private static System.Lazy<IReadOnlyList<Priority>> LazyAllPriorities { get; }
            = new System.Lazy<IReadOnlyList<Priority>>(() => new List<Priority>
            {
                Urgent,
                High,
                Normal,
                Low,
                Idle,
                DeadLetter
            });

        public static IReadOnlyList<Priority> OrderedPriorities => LazyOrderedPriorities.Value;

        /// <summary>
        /// This is ordered from highest to lowest index.
        /// </summary>
        private static System.Lazy<IReadOnlyList<Priority>> LazyOrderedPriorities { get; }
            = new System.Lazy<IReadOnlyList<Priority>>(() => new List<Priority>
            {
                Urgent,
                High,
                Normal,
                Low,
                Idle,
            });

        public static Dictionary<int, Priority> PrioritiesByIndex => LazyPrioritiesByIndex.Value;

        /// <summary>
        /// The key is Index, so a duplicate index among the ordered priorities would throw when
        /// this is built.
        /// </summary>
        private static System.Lazy<Dictionary<int, Priority>> LazyPrioritiesByIndex { get; }
            = new System.Lazy<Dictionary<int, Priority>>(() => Enumerable.ToDictionary(OrderedPriorities, p => p.Index));
    }
}
