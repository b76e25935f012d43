namespace Talmevel.Data
{
    /// <summary>
    /// Defines the type of credentials to use to connect to the service provider
    /// </summary>
    public enum TranscriptionCredentialType
    {
        /// <summary>
        /// Numbering starts at 1, so a default 0 matches no credential type; None is 4.
        /// </summary>
        UsernamePassword = 1,
        PrivateKey = 2,
        UserKey = 3,
        None = 4,
    }
}
