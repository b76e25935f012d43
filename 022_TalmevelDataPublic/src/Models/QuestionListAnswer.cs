using System;

using Talmevel.Data.Public.Attributes;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Provides answers to a question list
    /// </summary>
    [PagingSettings(MaxPageSize = 1000)]
    public class QuestionListAnswer : ModelBase<Guid>
    {
        /// <summary>
        /// Field containing ClassName.
        /// </summary>
        public static readonly string ClassName = typeof(QuestionListAnswer).Name;

        /// <summary>
        /// Gets or sets the RevisionId
        /// </summary>
        public Guid RevisionId { get; set; }

        /// <summary>
        /// Gets or sets the SessionId of the answer
        /// </summary>
        public Guid SessionId { get; set; }

        /// <summary>
        /// Gets or sets the UserId of the answer
        /// </summary>
        public Guid UserId { get; set; }

        /// <summary>
        /// Gets or sets the Invocation of the answer
        /// </summary>
        public Guid InvocationId { get; set; }

        /// <summary>
        /// Gets or sets the QuestionList of the answer
        /// </summary>
        public Guid QuestionListId { get; set; }

        /// <summary>
        /// Gets or sets the Question of the answer
        /// </summary>
        public Guid QuestionId { get; set; }

        /// <summary>
        /// Gets or sets the QuestionOption of the answer
        /// </summary>
        public Guid? QuestionOptionId { get; set; }

        /// <summary>
        /// Gets or sets the actual text of the answer (text or fill in the blanks questions)
        /// </summary>
        public string TextAnswer { get; set; }

        /// <summary>
        /// Gets or sets when the quiz was started in UTC time
        /// </summary>
        public DateTime QuizStartTime { get; set; }
    }
}
