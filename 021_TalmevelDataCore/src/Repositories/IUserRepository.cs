using System;
using System.Threading.Tasks;

using Talmevel.Data.Core.Models;
using Talmevel.Data.Public;
using Talmevel.Data.Public.Filters;
using Talmevel.Data.Public.Models;
using ProSalesforceContact = Talmevel.Data.Core.Models.ProSalesforceContact;
using QuotaDetail = Talmevel.Data.Core.Models.QuotaDetail;

namespace Talmevel.Data.Core.Repositories
{
    /// <summary>
    /// Interface for user related database interaction.
    /// </summary>
    public interface IUserRepository
        : IRepository<Guid, ASPnet_User>, IRepositoryQuery<ASPnet_User, PagingOptions, UserFilter>
    {
        /// <summary>
        /// Can be used for content/user search box suggestions.
        /// </summary>
        /// <param name="filter">Filter used to configure the suggestions response.</param>
        /// <param name="pageSize">Number of suggestions to provide in response.</param>
        /// <param name="context">Repository request context</param>
        /// <returns>Result containing an IEnumerable of ASPnet_User</returns>
        RepositoryQueryResult<ASPnet_User> ReadSuggestions(SuggestUserFilter filter, int pageSize, RepositoryRequestContext context);

        /// <summary>
        /// Change the password for the given user.
        /// </summary>
        /// <param name="userId">The ID of the user whose password should be changed</param>
        /// <param name="tokenId">The token ID of the security question being used for validation</param>
        /// <param name="answer">The new answer for the security question</param>
        /// <param name="newPassword">The new password</param>
        /// <param name="context">Repository request context</param>
        /// <returns>A result containing the userId if the password was changed successfully</returns>
        RepositoryItemResult<Guid> ChangePasswordForAnswer(Guid userId, Guid tokenId, String answer, String newPassword, RepositoryRequestContext context);

        /// <summary>
        /// Gets a user's quota details. Only the given user and Site Managers can successfully call this. If the current user is not a Site Manager the quota 
        /// details will be for the given user. If the current user is a Site Manager the quota details will be for the current user unless the 
        /// UserID is passed, then it will be for the given user.
        /// </summary>
        /// <param name="userId">The ID of the user whose details to get.</param>
        /// <param name="context">Repository request context</param>
        /// <returns>Result containing QuotaDetail</returns>
        RepositoryItemResult<QuotaDetail> GetQuotaDetail(Guid userId, RepositoryRequestContext context);

        /// <summary>
        /// Gets a user's quota snapshot. Only the given user and Site Managers can successfully call this.
        /// </summary>
        /// <param name="userId">The ID of the user whose snapshot to get.</param>
        /// <param name="context">Repository request context</param>
        /// <returns>Result containing a QuotaDetail</returns>
        RepositoryItemResult<QuotaDetail> GetQuotaSnapshot(Guid userId, RepositoryRequestContext context);

        /// <summary>
        /// Creates a new Basic user
        /// </summary>
        /// <param name="user">The user to create</param>
        /// <param name="context">Repository request context</param>
        /// <returns>A result containing information about the new user</returns>
        RepositoryItemResult<FFTUserCreateResponse> CreateFFTUser(ASPnet_User user, RepositoryRequestContext context);

        /// <summary>
        /// Subscribe an FFT user to Pro
        /// </summary>
        /// <param name="billingInfoToken">The Recurly billing info token for the user</param>
        /// <param name="country">The user's country of residence</param>
        /// <param name="context">Repository request context</param>
        /// <returns>Submitted the request to Recurly</returns>
        /// <remarks>This is FFTUserAPISubscribeToPro</remarks>
        RepositoryItemResult<bool> SubscribeToPro(string billingInfoToken, string country, RepositoryRequestContext context);

        /// <summary>
        /// Changes the email verification code and email verification flag of a user to stop external login with email
        /// </summary>
        /// <param name="userId">The ID of the user whose code and flag will be modified</param>
        /// <param name="emailCode">The new verification code</param>
        /// <param name="isVerified">The new verification flag</param>
        /// <param name="context">Repository request context</param>
        /// <remarks>This is FFTUserSetEmailVerification</remarks>
        /// <returns>Results indicating method was called successfully</returns>
        RepositoryItemResult<bool> SetEmailVerification(Guid userId, Guid emailCode, bool isVerified, RepositoryRequestContext context);

        /// <summary>
        /// Sends an email to indicate to the user that they should verify their email address
        /// </summary>
        /// <param name="sessionId">The session which must have been obtained from an external site</param>
        /// <param name="context">Repository request context</param>
        /// <returns>Results indicating method was called successfully - note that this does not confirm that the user already verified their account</returns>
        RepositoryItemResult<bool> SendVerificationEmail(String sessionId, RepositoryRequestContext context);

        /// <summary>
        /// Determines whether the User has any direct permissions of the given type in any channel
        /// </summary>
        /// <param name="permissionId">Security Role ID of the permission to check for</param>
        /// <param name="context">Repository request context</param>
        /// <returns>Repository result containing boolean indicating permission</returns>
        RepositoryItemResult<bool> HasPermissionSomewhere(int permissionId, RepositoryRequestContext context);

        /// <summary>
        /// Update the billing data of a Pro customer
        /// </summary>
        /// <param name="billingInfoToken">The Recurly billing info token for the user</param>
        /// <param name="country">The Country of the user who is being subscribed to Pro.</param>
        /// <param name="context">Repository request context</param>
        /// <returns>Boolean result with whether the update was successful</returns>
        RepositoryItemResult<bool> UpdateProBillingData(string billingInfoToken, string country, RepositoryRequestContext context);

        /// <summary>
        /// Cancel Pro for the current user
        /// </summary>
        /// <param name="context">Repository request context</param>
        /// <returns>Repository result with whether the cancel was successful</returns>
        RepositoryItemResult<bool> CancelSubscription(RepositoryRequestContext context);

        /// <summary>
        /// Confirms removal of content for a Pro user who has canceled their subscription
        /// </summary>
        /// <param name="user">The user to remove the content of</param>
        /// <param name="context">Repository request context</param>
        /// <returns>Repository result about the count of the deleted items</returns>
        RepositoryItemResult<ProCancelConfirmationResponse> ConfirmCancelSubscriptionAndRemoveContent(ASPnet_User user, RepositoryRequestContext context);

        /// <summary>
        /// Retrieve a set of Recurly Billing Information for the current user
        /// </summary>
        /// <param name="context">Repository request context</param>
        /// <returns>Recurly summary of the current user</returns>
        RepositoryItemResult<RecurlySummary> GetRecurlySummary(RepositoryRequestContext context);

        /// <summary>
        /// Retrieves the quota data needed to perform billing for Pro users
        /// </summary>
        /// <param name="invoiceDate">The date of the invoice</param>
        /// <param name="context">Repository request context</param>
        /// <returns>Item result containing billing info for all Pro users</returns>
        Task<RepositoryItemResult<ProBillingAuditEntry>> GetQuotaBillingAuditData(DateTime invoiceDate, RepositoryRequestContext context);

        /// <summary>
        /// Get a pdf invoice for a pro user.
        /// </summary>
        /// <param name="invoiceNumber">the Recurly invoice number</param>
        /// <param name="context">Repository request context</param>
        /// <returns>A byte array containing the invoice pdf</returns>
        RepositoryItemResult<byte[]> GetInvoicePDF(int invoiceNumber, RepositoryRequestContext context);

        /// <summary>
        /// Gets the Salesforce contact ID and id of the AccountContract record for a Pro user 
        /// </summary>
        /// <param name="context">Repository request context</param>
        /// <returns>Salesforce contact and contract IDs for the current user</returns>
        Task<RepositoryItemResult<ProSalesforceContact>> GetProSalesforceContact(RepositoryRequestContext context);

        /// <summary>
        /// Updates the Salesforce contact ID and/or the id of the AccountContract record for a Pro user 
        /// </summary>
        /// <param name="context">Repository request context</param>
        /// <param name="proSalesforceContact">The Contact ID and/or Contract ID to update for a Pro user</param>
        /// <returns>Boolean result with whether the update was successful</returns>
        Task<RepositoryItemResult<bool>> UpdateProSalesforceContact(RepositoryRequestContext context, ProSalesforceContact proSalesforceContact);

        /// <summary>
        /// Gets a user's preference for whether to receive an e-mail upon completion of encoding
        /// </summary>
        /// <param name="userId">The ID of the user</param>
        /// <param name="context">Repository request context</param>
        /// <returns>Result containing a boolean with the preference</returns>
        RepositoryItemResult<bool> GetEncodingCompleteEmailPreference(Guid userId, RepositoryRequestContext context);

        /// <summary>
        /// Sets a user's preference for whether to receive an e-mail upon completion of encoding
        /// </summary>
        /// <param name="userId">The ID of the user</param>
        /// <param name="enabled">The preference value</param>
        /// <param name="context">Repository request context</param>
        /// <returns>Result containing True</returns>
        RepositoryItemResult<bool> SetEncodingCompleteEmailPreference(Guid userId, bool enabled, RepositoryRequestContext context);

        /// <summary>
        /// Gets a user's preference for whether to receive an e-mail when a session is shared with them
        /// </summary>
        /// <param name="userId">The ID of the user</param>
        /// <param name="context">Repository request context</param>
        /// <returns>Result containing a boolean with the preference</returns>
        RepositoryItemResult<bool> GetShareEmailPreference(Guid userId, RepositoryRequestContext context);

        /// <summary>
        /// Sets a user's preference for whether to receive an e-mail when a session is shared with them
        /// </summary>
        /// <param name="userId">The ID of the user</param>
        /// <param name="enabled">The preference value</param>
        /// <param name="context">Repository request context</param>
        /// <returns>Result containing True</returns>
        RepositoryItemResult<bool> SetShareEmailPreference(Guid userId, bool enabled, RepositoryRequestContext context);

        /// <summary>
        /// Gets a login URL that can be used to login as a given user without knowing the user's password.
        /// </summary>
        /// <param name="userId">The ID of the user.</param>
        /// <param name="context">Repository request context.</param>
        /// <returns>Login URL that can be used to login, in place of username and password.</returns>
        RepositoryItemResult<string> GetUserImpersonationLoginUrl(Guid userId, RepositoryRequestContext context);
    }
}
