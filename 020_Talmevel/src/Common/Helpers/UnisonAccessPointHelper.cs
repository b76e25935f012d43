using Talmevel.Log.Application;
using Talmevel.Server.Services;

namespace Talmevel.Common.Helpers
{
    public static class UnisonAccessPointHelper
    {
        /// <summary>
        /// Validates that the provided UnisonAccessPoint is being used safely, i.e. that the access point always matches that used by the session manifest.
        /// 
        /// Older versions of some pubmodes would always specify System, regardless of whether or not UCS was available. Invocation of non-manifest-agnostic
        /// methods with after-manifest-issued WCF tokens will cause all captions to be removed and an incorrect sync time for the session, so this method
        /// normalizes the access point to ensure that only known safe access points are used. See DEVELOPMENT-9871 for additional details.
        /// </summary>
        /// <param name="inputAccessPoint">The UnisonAccessPoint the method was invoked with.</param>
        /// <param name="hasManifest">Whether or not the invocation specified a valid manifest.</param>
        /// <param name="isTrustedProvider">Whether or not this provider is trusted to forego manifests. This is now exclusively relevant to pubmods and local recorder for 11.4 and older.</param>
        /// <returns>The UnisonAccessPoint that is safe to use with the invocation.</returns>
        public static UnisonAccessPoint NormalizeAccessPoint(UnisonAccessPoint? inputAccessPoint, bool hasManifest, bool? isTrustedProvider, string callingMethodName)
        {
            // A null access point is treated as System before any remapping, so a null input
            // always differs from the result and is logged.
            UnisonAccessPoint safeAccessPoint = inputAccessPoint ?? UnisonAccessPoint.System;
            // A trusted provider always gets UCSWithTrustedRecorderInfo, whatever it asked for and
            // whether or not it has a manifest.
            if (isTrustedProvider == true)
            {
                safeAccessPoint = UnisonAccessPoint.UCSWithTrustedRecorderInfo;
            }
            else if (hasManifest && safeAccessPoint != UnisonAccessPoint.UCSWithTrustedRecorderInfo)
            {

                // With a manifest, any requested point other than UCSWithTrustedRecorderInfo,
                // including System, becomes UCS; without one the input is kept.
                safeAccessPoint = UnisonAccessPoint.UCS;
            }

            // Only a real remap is logged, so callers that already pass the safe value add no log
            // noise.
            if (inputAccessPoint != safeAccessPoint)
            {
                ApplicationLogger.LogSafe(
                    EventDefinition.UnisonAccessPointHelpers_AccessPointRemapped,
                    inputAccessPoint?.ToString() ?? "(null)",
                    safeAccessPoint.ToString(),
                    callingMethodName);
            }

            return safeAccessPoint;
        }

        public static UnisonAccessPoint NormalizeAccessPoint(UnisonAccessPoint? inputAccessPoint, string manifestFilename, bool? isTrustedProvider, string callingMethodName)
        {
            // A manifest counts as present when the file name is not null, empty or whitespace.
            return NormalizeAccessPoint(inputAccessPoint, !string.IsNullOrWhiteSpace(manifestFilename), isTrustedProvider, callingMethodName);
        }
    }
}
