using System.Linq;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// QuestionListData object which has list of questions.
    /// </summary>
    [DataContract]
    public class QuestionListData
    {
        /// <summary>
        /// An array of Question.
        /// </summary>
        [DataMember]
        public Question[] Questions { get; set; }

        /// <summary>
        /// Deep copy of the QuestionListData object.
        /// Since we are reusing SessionQuizInformation in different sessions,
        /// We need to DeepCopy question object including its options.
        /// </summary>
        /// <returns>Deep copy of the QuestionListData object.</returns>
        public QuestionListData Copy()
        {
            // Each question, and through it each option, gets a new PublicId. A null Questions
            // array makes Select throw.
            return new QuestionListData
            {
                Questions = Questions.Select(question => question.Copy()).ToArray()
            };
        }
    }
}
