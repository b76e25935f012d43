using Talmevel.Data.Core.Models;

namespace Talmevel.Data.Core.Repositories
{
    /// <summary>
    /// Allows comparison of two QuestionLists
    /// </summary>
    public interface IQuestionListComparator
    {
        /// <summary>
        /// Determines if two Question Lists have a meaningful difference between them
        /// </summary>
        /// <param name="current">Current Data</param>
        /// <param name="source">New Data</param>
        /// <returns>Whether there are meaningful differences</returns>
        bool HasMeaningfulChange(QuestionListData current, QuestionList source);
    }
}
