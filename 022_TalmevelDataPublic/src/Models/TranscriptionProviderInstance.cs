using Talmevel.Data.Public.Attributes;
using System;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Container to display transcription provider instance information.
    /// </summary>
    [PagingSettings(DefaultPageSize = 25, MaxPageSize = 1000)]
    public class TranscriptionProviderInstance :ModelBase<Guid>
    {
        /// <summary>
        /// Evaluates to "TranscriptionProviderInstance"; the constructor passes it to the base as
        /// the type name.
        /// </summary>
        public static readonly string ClassName = typeof(TranscriptionProviderInstance).Name;

        #region Type Helpers
        /// <summary>
        /// Case-insensitive check on TypeName. A null model throws.
        /// </summary>
        public static bool IsType(ModelBase model)
        {
            return string.Equals(model.TypeName, ClassName, StringComparison.InvariantCultureIgnoreCase);
        }
        #endregion

        /// <summary>
        /// The provider that this is an instance of
        /// </summary>
        public TranscriptionProvider Provider { get; set; }
        /// <summary>
        /// The accountstring for this provider
        /// </summary>
        public string UserKey { get; set; }
        /// <summary>
        /// The username for this provider
        /// </summary>
        public string Username { get; set; }
        
        /// <summary>
        /// The password for this provider
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// The Have* flags are separate values from Password, PrivateKey and UserKey. Nothing here
        /// keeps a flag in step with its string.
        /// </summary>
        public bool HavePassword { get; set; }

        public bool HavePrivateKey { get; set; }

        public bool HaveUserKey { get; set; }

        /// <summary>
        /// Carries the provider's private key as a plain string field of the model.
        /// </summary>
        public string PrivateKey { get; set; }

        /// <summary>
        /// True if users are allowed to make requests
        /// </summary>
        public bool CreatorsCanRequest { get; set; }

        /// <summary>
        /// True if this provider is enabled
        /// </summary>
        public bool Enabled { get; set; }

        /// <summary>
        /// True if folder name info is sent to the provider
        /// </summary>
        public bool SendFolderName { get; set; }

        /// <summary>
        /// Name for this provider
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// Assigns the "TranscriptionProviderInstance" TypeName that IsType checks.
        /// </summary>
        public TranscriptionProviderInstance() : base(ClassName) { }

        }
}
