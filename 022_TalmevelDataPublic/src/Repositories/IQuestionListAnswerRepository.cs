namespace Talmevel.Data.Public.Repositories
{
    using System;
    using System.Collections.Generic;
    using Talmevel.Data.Public.Filters;
    using Talmevel.Data.Public.Models;

    /// <summary> Represents operations with QuestionListAnswer entities </summary>
    public interface IQuestionListAnswerRepository : IRepository<Guid, QuestionListAnswer>, IRepositoryQuery<QuestionListAnswer, PagingParameters, QuestionListAnswerFilter>
    {
        /// <summary>
        /// Replaces the existing QuestionListAnswers, on the session provided with the new QuestionListAnswers.
        /// </summary>
        /// <param name="sources">The new QuestionListAnswers.</param>
        /// <param name="context">The repository context.</param>
        /// <returns>
        /// Every new QuestionListAnswer.
        /// </returns>
        RepositoryItemResult<IEnumerable<RepositoryItemResult<QuestionListAnswer>>> BatchReplace(IEnumerable<QuestionListAnswer> sources, RepositoryRequestContext context);
    }
}
