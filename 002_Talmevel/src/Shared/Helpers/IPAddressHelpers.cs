using Talmevel.Log.Application;
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Web;
using Talmevel.LoggerLib;
using EventDefinition = Talmevel.LoggerLib.EventDefinition;

namespace Talmevel.Shared.Helpers
{
    /// <summary>
    /// Provides helper methods for dealing with user IP addresses
    /// </summary>
    public static class IPAddressHelpers
    {
        /// <summary>
        /// Gets the userHostAddress from an httpRequest
        /// If the IP address is an IPv6-mapped IPv4 address, a converted IPv4 address is returned
        /// Will not throw an exception on invalid input (but will still leave out or return null for the invalid pieces)
        /// </summary>
        public static bool TryGetUserHostAddress(HttpRequestBase httpRequest, out string userHost, out IPAddress userHostAddress)
        {
            // A null or unparsable host yields false with userHostAddress null, because
            // IPAddress.TryParse returns false for both.
            userHost = httpRequest.UserHostAddress;
            return TryParseIPAddress(userHost, out userHostAddress);
        }

        /// <summary>
        /// Get the X-Forwarded-For http header from an http request and parse the resulting string for the client IP address
        /// If the IP address is an IPv6-mapped IPv4 address, a converted IPv4 address is returned
        /// Will not throw an exception on invalid input (but will still leave out or return null for the invalid pieces)
        /// </summary>
        public static bool TryGetXForwardedForAddress(HttpRequestBase httpRequest, out string xForwardedFor, out IPAddress forwardedForAddress)
        {
            // A missing header comes back as null and is handled by the blank check below.
            xForwardedFor = httpRequest.Headers["X-Forwarded-For"];
            if (String.IsNullOrWhiteSpace(xForwardedFor))
            {
                forwardedForAddress = null;
                return false;
            }

            // If there are multiple ip addresses, the client ip is the first (appears to be) because this value may
            // be 'client, proxy1, proxy2' notation where client is the client ip address and the others are the network
            // between the client and us
            // https://en.wikipedia.org/wiki/X-Forwarded-For
            return TryParseIPAddress(xForwardedFor.Split(",".ToCharArray())[0].Trim(), out forwardedForAddress);
        }

        /// <summary>
        /// Gets the ip address bytes from the http request or null if we can't get the user's ip address
        /// Will first get from the X-Forwarded-For header and then from the UserHostAddress property
        /// If the IP address is an IPv6-mapped IPv4 address, a converted IPv4 address is returned
        /// </summary>
        public static bool TryGetIPAddressBytes(HttpRequestBase httpRequest, out byte[] ipAddressBytes)
        {
            IPAddress userIpAddress;

            string userHost = null;
            string xForwardedFor;
            // X-Forwarded-For takes precedence, and UserHostAddress is only read when the header
            // is absent or its first entry does not parse.
            if (!TryGetXForwardedForAddress(httpRequest, out xForwardedFor, out userIpAddress))
            {
                // The return value is ignored; the null check below decides the outcome.
                TryGetUserHostAddress(httpRequest, out userHost, out userIpAddress);
            }

            // Both raw strings are logged so an unparsable client address can be traced.
            if (userIpAddress == null)
            {
                Logger.LogSafe(EventDefinition.IPAddressHelpers_FailedToParseClientIP,
                    userHost,
                    xForwardedFor);

                ipAddressBytes = null;
            }
            else
            {
                // IPv4 gives 4 bytes and IPv6 gives 16; mapped addresses give 4 because
                // TryParseIPAddress has already converted them.
                ipAddressBytes = userIpAddress.GetAddressBytes();
            }

            return ipAddressBytes != null;
        }

        /// <summary>
        /// Get ip address bytes from request
        /// </summary>
        public static bool TryGetIPAddressBytes(HttpContext context, out byte[] ipAddressBytes)
        {
            // A null context returns false without touching the request.
            if (context != null)
            {
                return TryGetIPAddressBytes(new HttpRequestWrapper(context.Request), out ipAddressBytes);
            }
            else
            {
                ipAddressBytes = null;
                return false;
            }
        }

        /// <summary>
        /// Try to parse an IP address to an ipaddress
        /// If it is an IPv6-mapped IPv4 address, we will return the IPv4 address in ipAddress
        /// </summary>
        public static bool TryParseIPAddress(string ipLiteral, out IPAddress ipAddress)
        {
            var success = false;
            if (IPAddress.TryParse(ipLiteral, out ipAddress))
            {
                // Convert IPv6-mapped IPv4 addresses to IPv4 address format.
                if (ipAddress.AddressFamily == AddressFamily.InterNetworkV6 && ipAddress.IsIPv4MappedToIPv6)
                {
                    // Is an IPv6-mapped IPv4 address. Ensure the IPv4 address is returned instead.
                    ipAddress = ipAddress.MapToIPv4();
                }
                success = (ipAddress != null);
            }

            return success;
        }
    }
}
