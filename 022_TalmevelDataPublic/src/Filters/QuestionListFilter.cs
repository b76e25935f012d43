/*
 * Carries an optional session Guid for narrowing question list queries.
 */
using System;

namespace Talmevel.Data.Public.Filters
{
    public class QuestionListFilter
    {
        public Guid? IsInSession { get; set; }
    }
}
