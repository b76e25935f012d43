/*
 * Declares user storage: keyed CRUD and paged filtered queries, suggestions and public search,
 * password change by token and answer, quota reads, email verification, email preferences,
 * permission checks, viewing history and impersonation login. Each method takes a
 * RepositoryRequestContext, which comes last in every method but SetEmailVerification.
 */
using static Talmevel.Data.Public.Models.Sort.SortFields;
using System;
using Talmevel.Data.Public.Filters;
using Talmevel.Data.Public.Models;

namespace Talmevel.Data.Public.Repositories
{
    public interface IUserRepository : IRepository<Guid, User>, IRepositoryQuery<User, PagingParameters, UserFilter>
    {
        /// <summary>
        /// ReadSuggestions and SearchUsersPublic take the same filter and page size, but they
        /// return User and PublicUser respectively.
        /// </summary>
        RepositoryQueryResult<User> ReadSuggestions(SuggestUserFilter filter, int pageSize, RepositoryRequestContext context);

        RepositoryItemResult<Guid> ChangePasswordForAnswer(Guid userId, Guid tokenId, string answer, string newPassword, RepositoryRequestContext context);

        /// <summary>
        /// GetQuotaDetail and GetQuotaSnapshot share one signature and return type, so only their
        /// names tell them apart here.
        /// </summary>
        RepositoryItemResult<QuotaDetail> GetQuotaDetail(Guid userId, RepositoryRequestContext context);

        RepositoryItemResult<QuotaDetail> GetQuotaSnapshot(Guid userId, RepositoryRequestContext context);

        RepositoryItemResult<FFTUserCreateResponse> CreateFFTUser(Models.User user, RepositoryRequestContext context);

        RepositoryItemResult<bool> SetEmailVerification(RepositoryRequestContext context, Guid userId, Guid emailCode, bool isVerified);

        /// <summary>
        /// Takes the session id as a string, unlike the Guid ids used elsewhere in this interface.
        /// </summary>
        RepositoryItemResult<bool> SendVerificationEmail(string sessionId, RepositoryRequestContext context);

        RepositoryItemResult<bool> HasPermissionSomewhere(int permissionId, RepositoryRequestContext context);

        /// <summary>
        /// userId is nullable, and results are paged by page number alone, with no page size
        /// argument.
        /// </summary>
        RepositoryQueryResult<Session> GetPartiallyViewedSessionsForUser(
            Guid? userId,
            SessionSortFields sortField,
            Models.Sort.SortBase.SortOrder sortOrder,
            int pageNumber,
            bool includeCompleted,
            RepositoryRequestContext context);

        RepositoryItemResult<bool> GetEncodingCompleteEmailPreference(Guid userId,
                    RepositoryRequestContext context);

        RepositoryItemResult<bool> SetEncodingCompleteEmailPreference(Guid userId, bool enabled,
                    RepositoryRequestContext context);

        RepositoryItemResult<bool> GetShareEmailPreference(Guid userId,
                    RepositoryRequestContext context);

        RepositoryItemResult<bool> SetShareEmailPreference(Guid userId, bool enabled,
                    RepositoryRequestContext context);

        RepositoryQueryResult<PublicUser> SearchUsersPublic(SuggestUserFilter filter, int pageSize, RepositoryRequestContext context);

        /// <summary>
        /// Returns the login URL for the user to impersonate that user
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="context"></param>
        /// <returns>Login URL as a string</returns>
        RepositoryItemResult<string> GetUserImpersonationLoginUrl(Guid userId, RepositoryRequestContext context);
    }
}
