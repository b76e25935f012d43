using System;
using System.Net;

namespace Talmevel.Recorder
{
    /// <summary>
    /// The auth cookie of the last login, kept in the user's settings so the recorder can log in again without
    /// the password.
    /// </summary>
    [Serializable]
    public class LoginCookie
    {
        public LoginCookie()
        {
        }

        public LoginCookie(Cookie cookie)
        {
            Name = cookie.Name;
            Value = cookie.Value;
            Domain = cookie.Domain;
            Path = cookie.Path;
            Expires = cookie.Expires;
            Secure = cookie.Secure;
            HttpOnly = cookie.HttpOnly;
        }

        public string Name { get; set; }

        public string Value { get; set; }

        public string Domain { get; set; }

        public string Path { get; set; }

        public DateTime Expires { get; set; }

        public bool Secure { get; set; }

        public bool HttpOnly { get; set; }

        /// <summary>
        /// The cookie again, or null once it has expired.
        /// </summary>
        public Cookie GetCookie()
        {
            if (string.IsNullOrEmpty(Name) || (Expires != DateTime.MinValue && Expires < DateTime.Now))
            {
                return null;
            }

            return new Cookie(Name, Value, Path, Domain)
            {
                Expires = Expires,
                Secure = Secure,
                HttpOnly = HttpOnly
            };
        }
    }
}
