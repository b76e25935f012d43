using System;
using System.Collections.Generic;

using Talmevel.Data.Core.Models;
using Talmevel.Data.Public;
using Talmevel.Data.Public.Filters;

namespace Talmevel.Data.Core.Repositories
{
    /// <summary>
    /// Interface for QuestionListAnswer database interactions
    /// </summary>
    public interface IQuestionListAnswerRepository
        : IRepository<Guid, QuestionListAnswer>, IRepositoryQuery<QuestionListAnswer, PagingOptions, QuestionListAnswerFilter>
    {
        /// <summary>
        /// Batch replace/update a set of answers
        /// </summary>
        /// <param name="sources">Answers to update</param>
        /// <param name="context">Repository request context</param>
        /// <returns>Item result containing a list of item results</returns>
        RepositoryItemResult<IEnumerable<RepositoryItemResult<QuestionListAnswer>>> BatchReplace(IEnumerable<QuestionListAnswer> sources, RepositoryRequestContext context);
    }
}
