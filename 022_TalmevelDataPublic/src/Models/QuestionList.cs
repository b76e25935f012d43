using System;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Represents questions in a question list
    /// </summary>
    public class QuestionList : ModelBase<Guid>
    {
        /// <summary>
        /// Field containing ClassName.
        /// </summary>
        public static readonly string ClassName = typeof(QuestionList).Name;

        /// <summary>
        /// Initializes a new instance of the <see cref="QuestionList" /> class.
        /// </summary>
        public QuestionList()
            : base(ClassName)
        {
        }

        /// <summary>
        /// Gets or sets the RevisionId
        /// </summary>
        public Guid RevisionId { get; set; }

        /// <summary>
        /// Gets or sets the questions in the question list
        /// </summary>
        public Question[] Questions { get; set; }

        /// <summary>
        /// Gets or sets the relative time the question list is displayed
        /// </summary>
        public long SessionRelativeTime { get; set; }

        /// <summary>
        /// Gets or sets whether the session playback is blocked when a user see's this question
        /// </summary>
        public bool IsSessionPlaybackBlocking { get; set; }

        /// <summary>
        /// Gets or sets whether retakes are allowed
        /// </summary>
        public bool AllowRetake { get; set; }

        /// <summary>
        /// Gets or sets whether to show the user's final grade
        /// </summary>
        public bool ShowFinalGrade { get; set; }

        /// <summary>
        /// Gets or sets whether to allow the user to review his answers
        /// </summary>
        public bool AllowReview { get; set; }

        /// <summary>
        /// Gets or sets the SessionId of the quiz
        /// </summary>
        public Guid SessionId { get; set; }

        /// <summary>
        /// Gets or sets the date when quiz results will be displayed. Null indicates results are available instantly
        /// </summary>
        public DateTime? OnlyShowResultsAfter { get; set; }
    }
}
