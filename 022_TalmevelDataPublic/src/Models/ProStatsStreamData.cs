using System;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Model Class for Pro Telemetry Query
    /// </summary>
    public class ProStatsStreamData : ModelBase
    {
        /// <summary>
        /// Field containing ClassName.
        /// </summary>
        public static readonly string ClassName = typeof(ProStatsStreamData).Name;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProStatsStreamData" /> class.
        /// </summary>
        public ProStatsStreamData() : 
            base(ClassName) 
        { }

        /// <summary>
        /// Id of the user that recorded the stream
        /// </summary>
        public Guid? UserID { get; set; }

        /// <summary>
        /// The stream type ID ( eStreamType) eg. 1 = camera, 2 = presentation, 3 = audio, etc.
        /// </summary>
        public int StreamTypeID { get; set; }

        /// <summary>
        /// The end time of the stream (only for finished streams)
        /// </summary>
        public double? EndTime { get; set; }

        /// <summary>
        /// The start time of the stream
        /// </summary>
        public double? StartTime { get; set; }

        /// <summary>
        /// The stream ID (pkey) - used for updating partial records
        /// </summary>
        public int StreamId { get; set; }

        /// <summary>
        /// The type of recorder (HTML5=5 for studio HTML or HTML share, 6=Desktop)
        /// </summary>
        public string RecorderType { get; set; }
    }
}
