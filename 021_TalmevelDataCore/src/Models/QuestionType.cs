namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Defines the type of a question
    /// </summary>
    public enum QuestionType
    {
        /// <summary>
        /// Explicit 0 to 3; TrueFalse is the default of an unset field.
        /// </summary>
        TrueFalse = 0,
        MultipleChoice = 1,
        MultipleSelect = 2,
        FillInTheBlank = 3
    }
}
