/*
 * Compares current question data with a source question list position by position and reports
 * whether anything differs. Questions are matched by index, so reordering counts as a change. Each
 * pair is checked for text and type, then either the prompt (for fill-in-the-blank) or the options
 * by index.
 */
using Talmevel.Data.Core.Models;

namespace Talmevel.Data.Core.Repositories
{
    /// <summary>
    /// Compares question lists to detect changes to questions, prompts or options
    /// </summary>
    public class QuestionListComparator : IQuestionListComparator
    {
        /// <summary>
        /// Determines whether the source question list differs meaningfully from the current question data.
        /// </summary>
        /// <param name="current">current question data</param>
        /// <param name="source">question list to compare against</param>
        /// <returns>true if any question, prompt or option differs</returns>
        public bool HasMeaningfulChange(QuestionListData current, QuestionList source)
        {
            bool hasChange = false;
            Question[] sourceQuestions = source.ExtendedProperties.QuestionData.Questions;
            // A differing question count is a change without looking further; for example, 3
            // current versus 4 source questions returns true.
            if (current.Questions.Length != sourceQuestions.Length)
            {
                hasChange = true;
            }
            else
            {
                for (int i = 0; i < sourceQuestions.Length; i++)
                {
                    Question currentQuestion = current.Questions[i];
                    Question sourceQuestion = sourceQuestions[i];
                    if (currentQuestion.Text != sourceQuestion.Text || currentQuestion.QuestionType != sourceQuestion.QuestionType)
                    {
                        hasChange = true;
                        break;
                    }

                    // Fill-in-the-blank questions are compared by prompt only; their options are
                    // never examined.
                    if (currentQuestion.QuestionType == QuestionType.FillInTheBlank)
                    {
                        if (currentQuestion.Prompt != sourceQuestion.Prompt)
                        {
                            hasChange = true;
                            break;
                        }

                        continue;
                    }

                    // Option counts are compared first so that the indexed loop below never reads
                    // past the end of the current options.
                    if (currentQuestion.Options.Length != sourceQuestion.Options.Length)
                    {
                        hasChange = true;
                        break;
                    }

                    // For example, if option 1 of question 2 flips IsCorrect, this loop sets
                    // hasChange and breaks.
                    for (int optionIndex = 0; optionIndex < sourceQuestion.Options.Length; optionIndex++)
                    {
                        QuestionOption currentOption = currentQuestion.Options[optionIndex];
                        QuestionOption sourceOption = sourceQuestion.Options[optionIndex];
                        if (currentOption.IsCorrect != sourceOption.IsCorrect || currentOption.Text != sourceOption.Text)
                        {
                            hasChange = true;
                            break;
                        }
                    }

                    // The break above leaves only the option loop, so this check stops the
                    // question loop as well.
                    if (hasChange)
                    {
                        break;
                    }
                }
            }

            return hasChange;
        }
    }
}
