using System;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Talmevel.Log.Application;
using Talmevel.Shared;

namespace Talmevel.Transcription.Common.Models
{
    /// <summary>
    /// Member names match the API state strings exactly, because JobState parses with case.
    /// </summary>
    public enum ThreePlayMediaJobState
    {
        new_arrival,
        quote_pending,
        quote_fixed,
        in_progress,
        transcribing,
        aligning,
        captioning,
        edit_pending,
        edit_fixed,
        editing,
        review_pending,
        review_fixed,
        error,
        cancelled,
        complete,
        tc_revisit,
        rev_missing_files,
        draft_transcript,
        under_investigation,
        cod_services,
        rejected,
    }

    // 3PlayMedia API media item model.
    public class ThreePlayMediaInfo
    {
        public string attribute1;

        public string attribute2;

        public string attribute3;

        // batch id to which the caption belongs
        public int? batch_id;

        public String batch_name;

        // media item callback url to which 3PlayMedia sends delivery notification callback calls
        public string callback_url;

        /// <summary>
        /// Non-nullable, so a missing value is left as DateTime.MinValue.
        /// </summary>
        public DateTime created_at;

        public DateTime deadline;

        public string description;

        public bool? downloaded;

        // file duration in seconds
        public int? duration;

        // media item ID assigned to a newly created media item
        public int? id;

        // language id for this media item
        public int? language_id;

        // name of the media item
        public string name;

        // project id for this media item
        public int? project_id;

        // production priority
        public bool? rush;

        public string state;

        public string thumbnail_url;

        // turnaround_level_id for this media item
        public int? turnaround_level_id;

        public DateTime updated_at;

        /// <summary>
        /// Null when the item has no video id.
        /// </summary>
        public Guid? video_id;

        // transcript size in words
        public int? word_count;

        /// <summary>
        /// Enum.Parse throws on a null state or a state not listed in the enum; unlike
        /// Cielo24TaskInfo there is no fallback.
        /// </summary>
        public ThreePlayMediaJobState JobState
        {
            get
            {
                return (ThreePlayMediaJobState) System.Enum.Parse(typeof(ThreePlayMediaJobState), state);
            }
            set
            {
                state = value.ToString();
            }
        }

        /// <summary>
        /// Reads JobState, so it throws on an unknown state as well. Only error, rejected and
        /// under_investigation count as errors; cancelled does not.
        /// </summary>
        public bool InErrorState
        {
            get
            {
                return JobState == ThreePlayMediaJobState.error ||
                       JobState == ThreePlayMediaJobState.rejected ||
                       JobState == ThreePlayMediaJobState.under_investigation;
            }
        }
    }
}
