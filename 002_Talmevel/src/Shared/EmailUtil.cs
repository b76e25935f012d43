using System;
using System.Text.RegularExpressions;

namespace Talmevel.Shared
{
    public static class EmailUtil
    {
        public static String ValidEmailExpressionString =
            "^\\s*" +                                       // Optional leading whitespace
            "(?>[\\w!#$%&'*+/=?^_`{|}~-]+)" +               // Local name is an initial string of alphabetic, numeric, or special characters
            "([-+.](?>[\\w!#$%&'*+/=?^_`{|}~-]+))*" +       // Followed by an optional sequence that contains alphabetic, numeric, or special characters with dashes and dots.
            "@\\w+([-.](?>[\\w-]+))*\\.(?>[\\w-]+)([-.]\\w+)*" +    // Domain looks like alphanumeric characters, dashes or dots separated by single dashes or dots, followed by one dot and one or more alphanumeric characters
            "\\s*$";                                        // Optional trailing whitespace
            
        public static bool IsValidEmail(string address)
        {
            // A null address makes Regex.IsMatch throw ArgumentNullException.
            return Regex.IsMatch(address, ValidEmailExpressionString);
        }

        public static bool IsValidEmailDomain(string domain)
        {
            // Prepends a fixed local part so a bare domain like "mail.org" is checked by the same
            // pattern.
            return IsValidEmail(string.Format("any@{0}", domain));
        }
    }
}
