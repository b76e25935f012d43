/*
 * Carries optional question list and session Guids plus all-users and latest-attempt-only flags
 * for answer queries.
 */
using System;

namespace Talmevel.Data.Public.Filters
{
    public class QuestionListAnswerFilter
    {
        public Guid? IsInQuestionList { get; set; }

        public bool? ForAllUsers { get; set; }

        public bool? LatestAttemptOnly { get; set; }

        public Guid? SessionId { get; set; }

    }
}
