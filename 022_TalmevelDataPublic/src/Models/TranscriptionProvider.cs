using Talmevel.Data.Public.Attributes;
using System;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Container to display transcription provider information.
    /// </summary>
    [PagingSettings(DefaultPageSize = 25, MaxPageSize = 1000)]
    public class TranscriptionProvider : ModelBase<Int32>
    {
        /// <summary>
        /// Evaluates to "TranscriptionProvider". This model is keyed by Int32, not Guid.
        /// </summary>
        public static readonly string ClassName = typeof(TranscriptionProvider).Name;

        /// <summary>Provider type (company name ) </summary>
        public TranscriptionProviderType ProviderType { get; set; }
        /// <summary>Credential type to check for (entity to support)</summary>
        public TranscriptionCredentialType CredentialType { get; set; }

        /// <summary>Name of the company</summary>
        public string CompanyName { get; set; }
        /// <summary>URL on customer's support site with information for this provider</summary>
        public string SupportUrl { get; set; }
        /// <summary>True if this provider is White Label</summary>
        public bool IsWhiteLabel { get; set; }

        /// <summary>True if folder names should be provided with transcription request (i.e. admins only</summary>
        public bool AllowSendingFolderName { get; set; }

        /// <summary>True if the UI asks for account information</summary>
        public bool NeedsCustomerAccountInfo { get; set; }
        /// <summary>True if the UI asks for a private key</summary>
        public bool NeedsCustomerPrivateKey { get; set; }
        /// <summary>True if the UI asks for a user key</summary>
        public bool NeedsCustomerUserKey { get; set; }
        /// <summary>True if the provider should be shown in the UI</summary>
        public bool ShowInUI { get; set; }
        /// <summary>Name shown to the user (after any white label has been done) </summary>
        public string DisplayName { get; set; }
        /// <summary>Additional information about the provider shown in the UI</summary>
        public string Description { get; set; }
        /// <summary>Price for a 1 hour transcript.</summary>
        public double Price { get; set; }
        /// <summary>Turnaround time in hours.</summary>
        public Int32 TurnaroundHours { get; set; }
        #region Type Helpers
        /// <summary>
        /// Compares model.TypeName case-insensitively, and throws if model is null. There is no
        /// separate IsTypeName helper here.
        /// </summary>
        public static bool IsType(ModelBase model)
        {
            return string.Equals(model.TypeName, ClassName, StringComparison.InvariantCultureIgnoreCase);
        }
        #endregion

        /// <summary>
        /// Assigns the "TranscriptionProvider" TypeName. Price is per one hour of transcript, so a
        /// 90-minute session at a price of 2.0 comes to 3.0.
        /// </summary>
        public TranscriptionProvider() : base(ClassName) { }
    }
}
