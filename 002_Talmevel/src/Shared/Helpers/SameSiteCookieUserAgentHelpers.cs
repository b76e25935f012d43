using System.Text.RegularExpressions;

namespace Talmevel.Shared.Helpers
{
    /// <summary>
    /// Regular expression helper methods for determining whether a client disallows the <c>SameSite=none</c> cookie attribute.
    /// </summary>
    public static class SameSiteCookieUserAgentHelpers
    {
        // Regular expressions that match user agent strings from specific platforms or clients that fail to handle the new spec gracefully.
        private static Regex FullMacVersionRegex = new Regex(@"\(Macintosh;.*Mac OS X (\d+)_(\d+)[_\d]*.*\) AppleWebKit\/");
        /// <summary>
        /// In "CPU iPhone OS 12_4_6 like Mac OS X) AppleWebKit/", group 1 captures "12".
        /// </summary>
        private static Regex IosVersionRegex = new Regex(@"\(iP.+; CPU .*OS (\d+)[_\d]*.*\) AppleWebKit\/");
        /// <summary>
        /// This matches only when the string ends right after "(KHTML, like Gecko)", with no
        /// Version or Safari token, as embedded WebKit reports it.
        /// </summary>
        private static Regex IsMacEmbeddedRegex = new Regex(@"^Mozilla\/[\.\d]+ \(Macintosh;.*Mac OS X [_\d]+\) AppleWebKit\/[\.\d]+ \(KHTML, like Gecko\)$");
        /// <summary>
        /// This matches "Chrome/" or "Chromium/" and captures the major version, e.g. 66 from
        /// "Chrome/66.0.3359.181 ". A trailing space is required.
        /// </summary>
        private static Regex ChromiumVersionRegex = new Regex(@"Chrom[^ \/]+\/(\d+)[\.\d]* ");
        /// <summary>
        /// From "UCBrowser/12.13.2.1208 " the groups are 12, 13 and 2. A trailing space is
        /// required.
        /// </summary>
        private static Regex UcBrowserVersionRegex = new Regex(@"UCBrowser\/(\d+)\.(\d+)\.(\d+)[\.\d]* ");
        private static Regex IsChromiumBasedRegex = new Regex(@"Chrom(e|ium)");
        private static Regex IsUcBrowserRegex = new Regex(@"UCBrowser\/");

        /// <summary>
        /// Check if a particular user agent string indicates modern clients that are known to no be compatible with the
        /// SameSite cookie header new syntax.
        /// </summary>
        /// <param name="userAgentString">The User-Agent header string.</param>
        /// <returns>True if the user agent is known to not be compatible with the new SameSite cookie syntax.</returns>
        public static bool DisallowsSameSiteNone(this string userAgentString)
        {
            // Each check can only set this to true, never back to false, so one match anywhere is
            // enough.
            bool disallowsSameSiteNone = false;

            // A null or blank user agent is treated as compatible.
            if (!string.IsNullOrWhiteSpace(userAgentString))
            {
                // Safari on iOS 12 and macOS 10.14 (with libraries linked against iOS 12 and macOS 10.14 SDk's) has a
                // bug where cookies with Same-Site: None are broken.
                // https://bugs.webkit.org/show_bug.cgi?id=198181
                if (IsIosMajorVersion(12, userAgentString))
                {
                    disallowsSameSiteNone = true;
                }

                // Only exactly 10.14 matches; 10.13 and 10.15 do not.
                if (IsMacOsXVersion(10, 14, userAgentString))
                {
                    // Match the full version of Safari using the Version/Chrome/Edg strings.
                    // This indicates a Safari browser and not an embedded WebView in another application that uses the WebKit.framwork.
                    // Embedded webviews that use WKWebView on macOS do not have the cookie bug.
                    if (WebHelpers.IsMacSafari(userAgentString) || IsUserAgentRegexMatch(IsMacEmbeddedRegex, userAgentString))
                    {
                        disallowsSameSiteNone = true;
                    }
                }

                // UCBrowser identifies as Safari, but includes UCBrowser in the UA string.
                // On versions less than 12.13.2 ignore Same-Site None cookies.
                // https://bugs.chromium.org/p/chromium/issues/detail?id=1020097
                if (IsUserAgentRegexMatch(IsUcBrowserRegex, userAgentString))
                {
                    // The || keeps an earlier true. A UCBrowser string whose version does not
                    // match the pattern counts as below the minimum and is flagged.
                    disallowsSameSiteNone = disallowsSameSiteNone || !IsUcBrowserVersionMinimum(12, 13, 2, userAgentString);
                }

                // All browsers with Chromium based rendering engines share some quirks, including
                // SameSite=None cookie handling. Check all Chromium versions between 51 and 67.
                if (IsUserAgentRegexMatch(IsChromiumBasedRegex, userAgentString)
                    && IsChromiumVersionMinimum(51, userAgentString)
                    && !IsChromiumVersionMinimum(67, userAgentString))
                {
                    // This flags Chromium majors 51 through 66 inclusive. A Chromium string
                    // without a matching version token is not flagged.
                    disallowsSameSiteNone = true;
                }

                if (WebHelpers.IsIE(userAgentString))
                {
                    disallowsSameSiteNone = true;
                }
            }

            return disallowsSameSiteNone;
        }

        /// <summary>
        /// Check if the UA string indicates an iOS major version. iOS versions are of the form "major_minor_patch" (eg
        /// "12_4_6").
        /// </summary>
        /// <param name="majorVersion">The iOS major version (including iOS 12 and later).</param>
        /// <param name="userAgent">The User-Agent header string.</param>
        /// <returns>True if the UA string indicates the given iOS version.</returns>
        private static bool IsIosMajorVersion(int majorVersion, string userAgent)
        {
            bool isVersion = false;
            Match versionMatch = IosVersionRegex.Match(userAgent);

            if (versionMatch.Success)
            {
                int actualVersion = -1;

                // The group holds only digits, so parsing fails only on overflow.
                if (int.TryParse(versionMatch.Groups[1].Value, out actualVersion))
                {
                    isVersion = majorVersion == actualVersion;
                }
            }

            return isVersion;
        }

        /// <summary>
        /// Check if the UA string indicates a particular Mac OS X version. Mac OS X version numbers are of the form
        /// <c>major.minor.patch</c> (eg 10.13.1). The patch version is ignored.
        /// </summary>
        /// <param name="majorVersion">The Mac OS X major version.</param>
        /// <param name="minorVersion">The Mac OS X minor version.</param>
        /// <param name="userAgent">The User-Agent header string.</param>
        /// <returns>True if the UA string uses the given Mac OS X version.</returns>
        private static bool IsMacOsXVersion(int majorVersion, int minorVersion, string userAgent)
        {
            bool isVersion = false;
            Match versionMatch = FullMacVersionRegex.Match(userAgent);

            if (versionMatch.Success)
            {
                string majorVersionString = versionMatch.Groups[1].Value;
                string minorVersionString = versionMatch.Groups[2].Value;

                int actualMajorVersion = -1;
                int actualMinorVersion = -1;

                if (int.TryParse(majorVersionString, out actualMajorVersion)
                    && int.TryParse(minorVersionString, out actualMinorVersion))
                {
                    // The patch component is not captured, so 10.14.1 and 10.14.6 both match
                    // 10.14.
                    isVersion = majorVersion == actualMajorVersion && minorVersion == actualMinorVersion;
                }
            }

            return isVersion;
        }

        /// <summary>
        /// Check if the Chromium major version indicated by the UA string is at least the given version.
        /// </summary>
        /// <param name="majorVersion">The Chromium major version.</param>
        /// <param name="userAgent">The User-Agent header string.</param>
        /// <returns>True if the UA string uses the given Chromium version or newer.</returns>
        private static bool IsChromiumVersionMinimum(int majorVersion, string userAgent)
        {
            bool isMinimumVersion = false;
            Match versionMatch = ChromiumVersionRegex.Match(userAgent);

            if (versionMatch.Success)
            {
                int actualMajorVersion = -1;

                if (int.TryParse(versionMatch.Groups[1].Value, out actualMajorVersion))
                {
                    // For example, 66 passes the 51 check but fails the 67 check.
                    isMinimumVersion = actualMajorVersion >= majorVersion;
                }
            }

            return isMinimumVersion;
        }

        /// <summary>
        /// Check if the given user agent matches a user-agent regular expression.
        /// </summary>
        /// <param name="matchRegex">A user agent to match against a UA string.</param>
        /// <param name="userAgent">The User-Agent header string.</param>
        /// <returns>True if the UA matched the regex.</returns>
        private static bool IsUserAgentRegexMatch(Regex matchRegex, string userAgent)
        {
            return matchRegex.Match(userAgent).Success;
        }

        /// <summary>
        /// Check if the UCBrowser user agent is a particular minimum version. 
        /// </summary>
        /// <param name="majorVersion">The UCBrowser major version.</param>
        /// <param name="minorVersion">The UCBrowser minor version.</param>
        /// <param name="build">The UCBrowser patch version.</param>
        /// <param name="userAgent">The User-Agent header string.</param>
        /// <returns>True if the user agent is greater than or equal to the given version.</returns>
        private static bool IsUcBrowserVersionMinimum(int majorVersion, int minorVersion, int build, string userAgent)
        {
            bool isMinimumVersion = false;
            Match versionMatch = UcBrowserVersionRegex.Match(userAgent);

            if (versionMatch.Success && versionMatch.Groups.Count > 3)
            {
                // UCBrowser versions are represented as <major>.<minor>.<build>.<patch> (eg 12.13.2.10000523).
                string actualMajorVersionString = versionMatch.Groups[1].Value;
                string actualMinorVersionString = versionMatch.Groups[2].Value;
                string actualBuildVersionString = versionMatch.Groups[3].Value;

                int actualMajorVersion = -1;
                int actualMinorVersion = -1;
                int actualBuildVersion = -1;

                // A failed TryParse sets the value to 0, replacing the -1 initial value.
                int.TryParse(actualMajorVersionString, out actualMajorVersion);
                int.TryParse(actualMinorVersionString, out actualMinorVersion);
                int.TryParse(actualBuildVersionString, out actualBuildVersion);

                // Check for a higher supported build version.
                if (actualMajorVersion > majorVersion)
                {
                    isMinimumVersion = true;
                }
                else if (actualMajorVersion == majorVersion)
                {
                    // Major UCBrowser version matches the minimum version, check the minor version.
                    if (actualMinorVersion > minorVersion)
                    {
                        isMinimumVersion = true;
                    }
                    else if (actualMinorVersion == minorVersion)
                    {
                        // At this level, the minimum build version must match or exceed the version.
                        if (actualBuildVersion >= build)
                        {
                            isMinimumVersion = true;
                        }
                    }
                }
            }

            return isMinimumVersion;
        }
    }
}
