using System;
using System.Globalization;
using System.Linq;
using System.Xml;
using Talmevel.Log.Application;
using Logger = Talmevel.Log.Application.ApplicationLogger;

namespace Talmevel.MeetingImport.Lib.Models.Api.Webex.Xml
{
    public class WebexRecording
    {
        public string RecordingID { get; set; }
        public string HostID { get; set; }
        public string Name { get; set; }
        public string HostFileUrl { get; set; }
        public string ConfID { get; set; }
        public DateTime? CreateTime { get; set; }
        public TimeSpan? Duration { get; set; }
        public int? Size { get; set; }
        public string MeetingUuid { get; set; }
        public string SessionKey { get; set; }

        /// <summary>
        /// Reads a recording from a Webex XML node whose elements use the ep prefix, which the
        /// namespace manager must map. A missing duration or size node passes null to double.Parse,
        /// which throws; parsing uses the invariant culture.
        /// </summary>
        public static WebexRecording BuildFromXmlNode(XmlNode xmlNode, XmlNamespaceManager xmlNamespaceManager)
        {
            return new WebexRecording
            {
                RecordingID = xmlNode.SelectSingleNode("ep:recordingID", xmlNamespaceManager)?.InnerText,
                HostID = xmlNode.SelectSingleNode("ep:hostWebExID", xmlNamespaceManager)?.InnerText,
                Name = xmlNode.SelectSingleNode("ep:name", xmlNamespaceManager)?.InnerText,
                HostFileUrl = xmlNode.SelectSingleNode("ep:hostFileURL", xmlNamespaceManager)?.InnerText,
                ConfID = xmlNode.SelectSingleNode("ep:confID", xmlNamespaceManager)?.InnerText,
                CreateTime = ParseTime(xmlNode.SelectSingleNode("ep:createTime", xmlNamespaceManager)?.InnerText, xmlNode.SelectSingleNode("ep:timeZoneID", xmlNamespaceManager)?.InnerText),
                Duration = TimeSpan.FromSeconds(double.Parse(xmlNode.SelectSingleNode("ep:duration", xmlNamespaceManager)?.InnerText, CultureInfo.InvariantCulture)),
                Size = (int)Math.Round(double.Parse(xmlNode.SelectSingleNode("ep:size", xmlNamespaceManager)?.InnerText, CultureInfo.InvariantCulture) * 1024 * 1024),
                MeetingUuid = xmlNode.SelectSingleNode("ep:meetingUUID", xmlNamespaceManager)?.InnerText,
                SessionKey = xmlNode.SelectSingleNode("ep:sessionKey", xmlNamespaceManager)?.InnerText,
            };
        }

        /// <summary>
        /// Attempt to convert date from the variety of formats we receive from Webex into a nullable UTC time.
        /// </summary>
        /// <param name="text">String representing a date from a Webex API.</param>
        /// <returns>DateTime representation as UTC or null time.</returns>
        private static DateTime? ParseTime(string text, string timeZoneId)
        {
            DateTime? value = null;

            // Webex represents time in native language format.
            // This currently doesn't work for locales outside the US.
            DateTime convertedTime;
            // Only UTC-zoned times in this exact pattern are parsed. Every other time zone yields
            // null and is logged.
            if (string.Equals(timeZoneId, WebexConstants.UtcTimezoneId, StringComparison.Ordinal) && DateTime.TryParseExact(text, "MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out convertedTime))
            {
                // AssumeUniversal followed by ToUniversalTime yields Kind Utc, which
                // GetFormattedLocalTime requires.
                value = convertedTime.ToUniversalTime();
            }

            if (!value.HasValue)
            {
                Logger.LogSafe(EventDefinition.MeetingImportLib_WebexRecording_ParseTime_Failure, text, timeZoneId);
            }

            return value;
        }
    }
}
