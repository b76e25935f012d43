using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Represents a question
    /// </summary>
    public class Question : ModelBase
    {
        /// <summary>
        /// Field containing ClassName.
        /// </summary>
        public static readonly string ClassName = typeof(Question).Name;
        /// <summary>
        /// The pattern is lazy, so each blank is the shortest text between a pair of underscores.
        /// For example, "_a|b_ and _c_" gives two blanks: "a|b" and "c".
        /// </summary>
        public static readonly string FillInTheBlankBlankRegex = @"_(.*?)_";
        /// <summary>
        /// "|" separates the accepted alternatives inside one blank, and it also separates the
        /// user's answers to successive blanks.
        /// </summary>
        public static readonly string FillInTheBlankAnswerSeparator = "|";

        /// <summary>
        /// Initializes a new instance of the <see cref="Question" /> class.
        /// </summary>
        public Question()
            : base(ClassName)
        {
        }

        /// <summary>
        /// Gets or sets a description of the question
        /// </summary>
        public string Explanation { get; set; }

        /// <summary>
        /// Gets or sets the type of the question
        /// </summary>
        public QuestionType QuestionType { get; set; }

        /// <summary>
        /// Gets or sets a description of the question
        /// </summary>     
        public QuestionOption[] Options { get; set; }
        
        /// <summary>
        /// Gets or sets the prompt of the question
        /// </summary>
        public String Prompt { get; set; }

        /// <summary>
        /// Determine if the supplied answer to a fill in the blank question is the same as the correct answer
        /// </summary>
        /// <param name="textAnswer">The user entered response to the fill in the blank question</param>
        /// <returns>True if the user entered response is the correct answer</returns>
        public bool IsCorrectFillInTheBlanksAnswer(string textAnswer)
        {
            // The result starts as true, so a prompt that is null, empty or has no blanks accepts
            // any answer.
            bool isCorrect = true;
            List<String[]> blankCorrectAnswers = new List<string[]>();
            
            if (!String.IsNullOrEmpty(Prompt))
            {
                // Blanks are collected in prompt order, which is the order the user's answers are
                // matched against them.
                MatchCollection matches = Regex.Matches(Prompt, FillInTheBlankBlankRegex, RegexOptions.IgnoreCase);

                foreach (Match fillInTheBlankMatch in matches)
                {
                    //find the correct answers for this blank
                    char[] trimChars = FillInTheBlankAnswerSeparator.ToArray();
                    // The alternatives are trimmed. For example, "_ cat | dog _" accepts "cat" or
                    // "dog". An empty alternative, as in "_a||b_", makes an empty answer
                    // acceptable.
                    String[] blankCorrectAnswer = fillInTheBlankMatch
                        .Groups[1]
                        .Value
                        .Split(trimChars, StringSplitOptions.None)
                        .Select(answer => answer.Trim())
                        .ToArray();
                    
                    blankCorrectAnswers.Add(blankCorrectAnswer);
                }
            }

            // A null textAnswer throws a NullReferenceException here. Each answer is paired with a
            // blank by position.
            var answers = textAnswer.Split(FillInTheBlankAnswerSeparator.ToArray(), StringSplitOptions.None);

            answers = answers.Select(answer => answer.Trim()).ToArray();

            //verify each supplied blank is one of the correct possibilities
            int blankIndex = 0;
            foreach (String[] blankCorrectAnswer in blankCorrectAnswers)
            {
                // Too few answers fail the check, while extra answers beyond the last blank are
                // ignored. Comparison ignores case, so "Cat" matches "cat".
                if (answers.Length <= blankIndex ||
                    !blankCorrectAnswer.Contains(answers[blankIndex], StringComparer.InvariantCultureIgnoreCase))
                {
                    isCorrect = false;
                    // The loop stops at the first wrong blank, and later blanks are not checked.
                    break;
                }

                blankIndex++;
            }

            return isCorrect;
        }
    }
}
