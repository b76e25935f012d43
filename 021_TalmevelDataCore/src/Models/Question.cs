using System.Linq;
using System.Runtime.Serialization;
using Talmevel.Common;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Question object which has list of QuestionOption options.
    /// This represents a quiz question, and its available options.
    /// </summary>
    [DataContract]
    public class Question
    {
        /// <summary>
        /// Public Id of the question.
        /// </summary>
        [DataMember]
        public System.Guid PublicId { get; set; }

        /// <summary>
        /// Question text
        /// Ex: "What season is the warmest in the United States?"
        /// </summary>
        [DataMember]
        public string Text { get; set; }

        /// <summary>
        /// Question Type.
        /// </summary>
        [DataMember]
        public QuestionType QuestionType { get; set; }

        /// <summary>
        /// Explanation further describing the solution or the concept being tested.
        /// </summary>
        [DataMember]
        public string Explanation { get; set; }

        /// <summary>
        /// Available answer choices for the question, of which one may be correct.
        /// </summary>
        [DataMember]
        public QuestionOption[] Options { get; set; }

        /// <summary>
        /// Prompt which guides which options should be selected.
        /// </summary>
        [DataMember]
        public string Prompt { get; set; }

        /// <summary>
        /// Deep copy of the Question object.
        /// Since we are reusing SessionQuizInformation in different sessions,
        /// We need to DeepCopy question object including its options.
        /// </summary>
        /// <returns>Deep copy of the Question object.</returns>
        public Question Copy()
        {
            // The copy gets a fresh PublicId, so it never collides with the source question when
            // both are stored. Options must not be null, or Select throws.
            return new Question
            {
                PublicId = TalmevelGuid.NewGuid(),
                Text = Text,
                QuestionType = QuestionType,
                Explanation = Explanation,
                Options = Options.Select(option => option.Copy()).ToArray(),
                Prompt = Prompt
            };
        }
    }
}
