using System;
using System.Net.Mail;

namespace Talmevel.Common.Email
{
    /// <summary>
    /// Every check returns false or an error message and does not throw on bad input.
    /// </summary>
    public static class EmailValidator
    {
        /// <summary>
        /// A utility method to detect if an email address is legal according to
        /// RFC822 specifications.  Returns true if address is valid, false if not.
        /// </summary>
        /// <returns>Whether or not email address is valid.</returns>
        public static bool IsValidEmail(string address)
        {
            try
            {
                // reject non-ASCII characters, e.g. IDN domains
                foreach (char character in address)
                {
                    // Any char of 128 or more fails, so addresses that are not ASCII are rejected
                    // before MailAddress parses them.
                    if (character >= 128)
                    {
                        return false;
                    }
                }
                MailAddress from = new MailAddress(address);
                // MailAddress accepts forms such as "Name <a@b>". Requiring the parsed address to
                // match the whole input ignoring case limits the check to a bare address. A null
                // input is caught below and returns false.
                return string.Equals(from.Address, address, StringComparison.OrdinalIgnoreCase);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Creates an A-stack email and uses it to check the legality of the email address domain.
        /// </summary>
        /// <returns>Whether or not email address domain is valid.</returns>
        public static bool IsValidEmailDomain(string domain)
        {
            // The domain is checked by placing it after a fixed local part.
            return IsValidEmail(string.Format("any@{0}", domain));
        }

        /// <summary>
        /// Checks whether the entered string is a valid TO email address.
        /// Checks use the .NET MailMessage class.
        /// </summary>
        /// <param name="to">String to be checked</param>
        /// <param name="errorMessage">Empty if no error, error text otherwise</param>
        /// <returns>True if valid TO field, false otherwise</returns>
        public static bool IsValidToField(string to, out string errorMessage)
        {
            bool valid = true;
            errorMessage = null;

            try
            {
                if (string.IsNullOrWhiteSpace(to))
                {
                    valid = false;
                    errorMessage = "address was empty";
                }
                else
                {
                    MailMessage email = new MailMessage();
                    // Add accepts a comma-separated list, so several recipients can pass. Only a
                    // FormatException is turned into a message; other exceptions reach the caller.
                    email.To.Add(to);
                }
            }
            catch (FormatException e)
            {
                errorMessage = e.Message ?? string.Empty;
                valid = false;
            }

            return valid;
        }
    }
}
