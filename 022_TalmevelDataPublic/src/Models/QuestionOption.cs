namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Represents a database language information record for questionLists
    /// </summary>
    public class QuestionOption : ModelBase
    {
        /// <summary>
        /// Field containing ClassName.
        /// </summary>
        public static readonly string ClassName = typeof(QuestionOption).Name;

        /// <summary>
        /// Initializes a new instance of the <see cref="QuestionOption" /> class.
        /// </summary>
        public QuestionOption()
            : base(ClassName)
        {
        }

        /// <summary>
        /// Gets or sets a description of the question option
        /// </summary>
        public bool IsCorrect { get; set; }
    }
}
