namespace Talmevel.Data
{
    /// <summary>
    /// Reason why a password does not pass validation
    /// </summary>
    public enum PasswordValidationStatus
    {
        /// <summary>
        /// Valid is 0; every nonzero value names the one reason a password was rejected.
        /// </summary>
        Valid = 0,
        RegexFailure = 1,
        PasswordTooShort = 2,
        PasswordMissingNonAlphanumericChars = 3,
        PasswordInHistory = 4,
        UsedUsername = 5
    }
}
