/*
 * Question kinds 0 to 3. TrueFalse is the default.
 */
namespace Talmevel.Data.Public.Models
{
    public enum QuestionType
    {
        TrueFalse = 0,
        MultipleChoice = 1,
        MultipleSelect = 2,
        FillInTheBlank = 3
    }
}
