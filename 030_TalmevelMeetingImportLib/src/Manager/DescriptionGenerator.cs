/*
 * Builds a plain-text, multi-line summary of a recorded meeting for one vendor and one display
 * time zone, both fixed by the constructor. GetDescription writes a vendor header line, then one
 * bullet line for each detail that is present, skipping empty strings, null values and empty
 * lists. Times pass through GetFormattedLocalTime, which converts UTC to the stored zone. The
 * duration goes through GetFormattedDuration and name lists through BuildParticipantString. Every
 * line is ended by AppendLine with the platform newline.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Talmevel.Common;
using Talmevel.MeetingImport.Lib.Models;
using Talmevel.Shared;

namespace Talmevel.MeetingImport.Lib.Manager
{
    /// <summary>
    /// This class builds a descriptions of a session based on recording meta-data.
    /// </summary>
    public class DescriptionGenerator
    {
        private readonly MeetingProviderType meetingVendor;
        private readonly TimeZoneInfo timeZoneInfo;
        /// <summary>
        /// Bullet prefix for every detail line; the vendor header line never carries it.
        /// </summary>
        private static readonly char Dot = '•';

        public DescriptionGenerator(MeetingProviderType meetingVendor, TimeZoneInfo timeZoneInfo)
        {
            this.meetingVendor = meetingVendor;
            this.timeZoneInfo = timeZoneInfo;
        }

        public string GetDescription(
            ContentLanguage language,
            string meetingId,
            string hostName,
            DateTime? meetingStartTime,
            DateTime? recordingStartTime,
            TimeSpan? recordingDuration,
            string recordedBy = "",
            string channelName = "",
            IList<string> participantNames = null,
            IList<string> panelistNames = null,
            IList<string> inviteeNames = null)
        {
            var sb = new StringBuilder();

            // Zoom and Webex get a header only when meetingId is non-empty, Teams always gets one,
            // and any other vendor gets none, so the text may start directly with a bullet line.
            if (meetingVendor == MeetingProviderType.Zoom && !string.IsNullOrEmpty(meetingId))
            {
                sb.AppendLine("Zoom Meeting ID: " + meetingId);
            }
            else if (meetingVendor == MeetingProviderType.Webex && !string.IsNullOrEmpty(meetingId))
            {
                sb.AppendLine("Webex Meeting Number: " + meetingId);
            }
            else if (meetingVendor == MeetingProviderType.Teams)
            {
                sb.AppendLine("Teams Meeting");
            }

            if (!string.IsNullOrEmpty(channelName))
            {
                sb.AppendLine($"{Dot} Channel: {channelName}");
            }

            if (!string.IsNullOrEmpty(hostName))
            {
                sb.AppendLine($"{Dot} Host: {hostName}");
            }

            if (!string.IsNullOrEmpty(recordedBy))
            {
                sb.AppendLine($"{Dot} Recorded By: {recordedBy}");
            }

            if (meetingStartTime.HasValue)
            {
                sb.AppendLine($"{Dot} Meeting Start: {GetFormattedLocalTime(meetingStartTime.Value)}");
            }

            if (recordingStartTime.HasValue)
            {
                sb.AppendLine($"{Dot} Recording Start: {GetFormattedLocalTime(recordingStartTime.Value)}");
            }

            if (recordingDuration.HasValue)
            {
                sb.AppendLine($"{Dot} Duration: {GetFormattedDuration(recordingDuration.Value)}");
            }

            // A null or empty list adds no line, and duplicate names are kept as given.
            if (participantNames != null && participantNames.Any())
            {
                sb.AppendLine($"{Dot} Participants: {BuildParticipantString(participantNames)}");
            }

            if (panelistNames != null && panelistNames.Any())
            {
                sb.AppendLine($"{Dot} Panelists: {BuildParticipantString(panelistNames)}");
            }

            if (inviteeNames != null && inviteeNames.Any())
            {
                sb.AppendLine($"{Dot} Invitees: {BuildParticipantString(inviteeNames)}");
            }

            return sb.ToString();
        }

        private string GetFormattedLocalTime(DateTime utcTime)
        {
            // Callers must pass times marked DateTimeKind.Utc; the check runs before the
            // conversion to the stored zone.
            ChkArg.AreEqual(utcTime.Kind, DateTimeKind.Utc, nameof(utcTime.Kind));
            var displayTime = TimeZoneInfo.ConvertTimeFromUtc(utcTime, timeZoneInfo);
            // For 14:07 UTC in a zone five hours behind UTC, the time part reads 9:07 AM; the /
            // separator and the AM/PM designator follow the current culture.
            return displayTime.ToString("MM/dd/yyyy @ h:mm tt");
        }

        public string GetFormattedDuration(TimeSpan span)
        {
            // Anything under one minute, including negative spans, returns 0 minutes; for longer
            // spans the seconds are dropped.
            if (span == TimeSpan.Zero || span < TimeSpan.FromMinutes(1))
            {
                return "0 minutes";
            }

            // Each nonzero unit adds its number, an s when above one, and a space. So 1 day, 2
            // hours, 0 minutes and 30 seconds gives 1 day 2 hrs with a trailing space.
            var timeBuilder = new StringBuilder();

            if (span.Days > 0)
            {
                timeBuilder.AppendFormat("{0} day{1} ", span.Days, span.Days > 1 ? "s" : string.Empty);
            }

            if (span.Hours > 0)
            {
                timeBuilder.AppendFormat("{0} hr{1} ", span.Hours, span.Hours > 1 ? "s" : string.Empty);
            }

            if (span.Minutes > 0)
            {
                timeBuilder.AppendFormat("{0} min{1} ", span.Minutes, span.Minutes > 1 ? "s" : string.Empty);
            }

            return timeBuilder.ToString();
        }

        private static string BuildParticipantString(IList<string> participantNames)
        {
            return string.Join(", ", participantNames);
        }
    }
}
