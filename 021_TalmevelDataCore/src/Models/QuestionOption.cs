using System.Runtime.Serialization;
using Talmevel.Common;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// QuestionOption object.
    /// This represents a single answer option to a question.
    /// </summary>
    [DataContract]
    public class QuestionOption
    {
        /// <summary>
        /// Public Id of the question option.
        /// </summary>
        [DataMember]
        public System.Guid PublicId { get; set; }

        /// <summary>
        /// Option text.
        /// For example, it could be days of week. <para />
        /// Ex: "Sunday".
        /// </summary>
        [DataMember]
        public string Text { get; set; }

        /// <summary>
        /// The flag determining whether or not this option is the correct answer to the question.
        /// </summary>
        [DataMember]
        public bool IsCorrect { get; set; }

        /// <summary>
        /// Deep copy of the QuestionOption object.
        /// Since we are reusing SessionQuizInformation in different sessions,
        /// We need to DeepCopy question object including its options.
        /// </summary>
        /// <returns>Deep copy of the QuestionOption object.</returns>
        public QuestionOption Copy()
        {
            // Only PublicId changes; Text and IsCorrect are carried over, so the copy scores
            // exactly like the source option.
            return new QuestionOption
            {
                PublicId = TalmevelGuid.NewGuid(),
                Text = Text,
                IsCorrect = IsCorrect
            };
        }
    }
}
