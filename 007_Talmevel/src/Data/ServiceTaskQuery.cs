using System;
using System.Runtime.Serialization;
using Talmevel.Server.Services;

namespace Talmevel.Data
{
    /// <summary>
    /// Basic functionality of all queries, supporting schemaless queries
    /// </summary>
    [DataContract]
    public class BaseQuery
    {
        /// <summary>
        /// The text to perform the query on
        /// </summary>
        [DataMember]
        public string query;

        /// <summary>
        /// Whether the sorting should be ascending or descending
        /// </summary>
        [DataMember]
        public bool sortAscending;

        /// <summary>
        /// The maximum number of results to return
        /// </summary>
        [DataMember]
        public Nullable<int> maxResults;
        
        /// <summary>
        /// The page of results to return, based on the maximum number
        /// of results
        /// </summary>
        [DataMember]
        public int page;
    }

    /// <summary>
    /// A generic version of the base Query object, that supports results with a
    /// defined schema.
    /// </summary>
    /// <typeparam name="T">The type of result that the query can return</typeparam>
    [DataContract]
    public class QueryResults<T>
    {
        /// <summary>
        /// This holds only the current page of results; TotalNumber can be larger than the length
        /// of this array when paging is used.
        /// </summary>
        [DataMember]
        public T[] Results;

        /// <summary>
        /// The total count of results that are possible, which may be more than the
        /// number that are returned, if paging is used.
        /// </summary>
        [DataMember]
        public int TotalNumber;
    }

    /// <summary>
    /// Filters that narrow down a service task query
    /// </summary>
    [DataContract]
    public class ServiceTaskFilters
    {
        /// <summary>
        /// Sessions the tasks belong to
        /// </summary>
        [DataMember]
        public Guid[] SessionIDs;

        /// <summary>
        /// Deliveries the tasks belong to
        /// </summary>
        [DataMember]
        public Guid[] DeliveryIDs;

        /// <summary>
        /// Whether tasks of the deliveries' sessions are included
        /// </summary>
        [DataMember]
        public bool IncludeDeliverySession;

        /// <summary>
        /// Service task types to include
        /// </summary>
        [DataMember]
        public Guid[] ServiceTaskTypeIDs;

        /// <summary>
        /// Service task types for which only the most recent task is included
        /// </summary>
        [DataMember]
        public Guid[] MostRecentServiceTaskTypeIDs;

        /// <summary>
        /// Task states to include
        /// </summary>
        [DataMember]
        public TaskState[] TaskStates;

        /// <summary>
        /// Whether old completed tasks are left out
        /// </summary>
        [DataMember]
        public bool OmitOldCompleted;

        /// <summary>
        /// Only tasks updated since this time
        /// </summary>
        [DataMember]
        public DateTime? UpdatedSince;

        /// <summary>
        /// Only tasks not updated since this time
        /// </summary>
        [DataMember]
        public DateTime? NotUpdatedSince;

        /// <summary>
        /// Only tasks created since this time
        /// </summary>
        [DataMember]
        public DateTime? CreatedSince;

        /// <summary>
        /// Only tasks not created since this time
        /// </summary>
        [DataMember]
        public DateTime? NotCreatedSince;

        /// <summary>
        /// Affiliation the tasks belong to
        /// </summary>
        [DataMember]
        public int? AffiliationID;

        /// <summary>
        /// Filter on the scheduled start time
        /// </summary>
        [DataMember]
        public ScheduledStartTimeFilterOptions? StartTimeFilter;

        /// <summary>
        /// Minimum priority of the tasks
        /// </summary>
        [DataMember]
        public int? MinimumPriority;
    }

    // JobServices query
    /// <summary>
    /// A Query Object specific to the ServiceTask Status object
    /// Objects are returned as ServiceTaskStatus[]
    /// </summary>
    [DataContract]
    public class ServiceTaskQuery : BaseQuery
    {
        /// <summary>
        /// Filters to narrow down the task list to specific case
        /// For example, use DeliveryIDs to specify certain sessions.
        /// </summary>
        [DataMember]
        public ServiceTaskFilters Filters;

        /// <summary>
        /// How to sort the resulting list.  Ignored in keyword search queries.
        /// </summary>
        [DataMember]
        public ServiceTaskSort Sort;

        /// <summary>
        /// Indicates what fields should be read for the task.
        /// Can be used to reduce the DB read load for queries that need only some subset of the task fields.
        /// </summary>
        [DataMember]
        public ServiceTaskReadOptions ReadOptions;
    }
}
