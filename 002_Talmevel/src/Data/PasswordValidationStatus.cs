namespace Talmevel.Data {
    /// <summary>
    /// Passwords are validated against password regexes, password lengthsand an illegal passwords
    /// </summary>
    public enum PasswordValidationStatus {
        /// <summary>
        /// Valid is 0, so an unset status reads as Valid.
        /// </summary>
        Valid = 0,
        RegexFailure = 1,
        PasswordTooShort = 2,
        PasswordMissingNonAlphanumericChars = 3,
        PasswordInHistory = 4,
        UsedUsername = 5
    }
}
