/*
 * Defines a cookie-provider delegate and a provider that always returns null.
 */
using System.Net;

namespace Talmevel.Recorder
{
    public class AuthCookieCallback
    {
        public delegate Cookie GetAuthCookie(bool refreshCookie);
        public static Cookie ReturnNullCookie(bool refreshCookie) { return null; }
    }
}
