using System;
using Talmevel.Log.Application;
using Logger = Talmevel.Log.Application.ApplicationLogger;

namespace Talmevel.MeetingImport.Lib.Models
{
    /// <summary>
    /// A recording ID made of UUID, timestamp and meeting ID, joined by "|at|" in that order.
    /// </summary>
    public class ZoomRecordingIdentifier
    {
        /// <summary>
        /// Identifies our compound UUID delimiter '|at|'
        /// Its URL-encoded version is '%7cat%7c'
        /// Must be URL-encoded in calling methods to ensure URL safety
        /// <remarks>Not consistently escaped or unescaped</remarks>
        /// </summary>
        private static readonly string CompoundRecordingIdDelimiter = "|at|";

        public long? MeetingId { get; set; }
        public string RecordingUuid { get; set; }
        public string Timestamp { get; set; }

        /// <summary>
        /// Takes a Zoom recording ID potentially containing our recording compound identifier
        /// and parses it into a <see cref="ZoomRecordingIdentifier"/>. If the specified string
        /// is not a compound ID then it won't parse successfully
        /// </summary>
        /// <param name="inputString">The string to attempt to parse</param>
        /// <param name="identifier">The populated <see cref="ZoomRecordingIdentifier"/> on success, otherwise null</param>
        /// <returns>True if the string was successfully parsed, otherwise false</returns>
        public static bool TryParse(string inputString, out ZoomRecordingIdentifier identifier)
        {
            bool inputIsParsable = false;
            identifier = null;

            try
            {
                // Null or blank input returns false. Empty parts are dropped, so "a|at||at|b"
                // splits into two parts.
                if (!string.IsNullOrWhiteSpace(inputString))
                {
                    var inputParts = inputString.Split(new string[] { CompoundRecordingIdDelimiter }, StringSplitOptions.RemoveEmptyEntries);
                    long? meetingId = null;
                    string uuid = null, timestamp = null;
                    inputIsParsable = true;

                    // Look through the parts of the string and determine if it is a compound ID or not
                    if (inputParts.Length == 1) // A UUID but not a compound ID
                    {
                        uuid = inputParts[0];
                    }
                    else if (inputParts.Length == 2)
                    {
                        uuid = inputParts[0];
                        timestamp = inputParts[1];
                    }
                    else if (inputParts.Length == 3 && long.TryParse(inputParts[2], out long value)) // anything above 3 is a bad string
                    {
                        uuid = inputParts[0];
                        timestamp = inputParts[1];
                        meetingId = value;
                    }
                    else
                    {
                        inputIsParsable = false;
                    }

                    if (inputIsParsable)
                    {
                        identifier = new ZoomRecordingIdentifier
                        {
                            MeetingId = meetingId,
                            RecordingUuid = uuid,
                            Timestamp = timestamp
                        };
                    }
                }
            }
            catch (Exception exc)
            {
                Logger.LogSafe(EventDefinition.MeetingImportLib_ZoomRecordingIdentifier_TryParse_Exception, inputString, exc);
            }

            return inputIsParsable;
        }

        /// <summary>
        /// Takes all the components of a compound ID and attempts to create a new <see cref="ZoomRecordingIdentifier"/>
        /// from them. The UUID is required, and the MeetingId, if received, must be positive
        /// </summary>
        /// <param name="recordingUuid">The Zoom recording UUID</param>
        /// <param name="timestamp">The Zoom recording timestamp as received from Zoom</param>
        /// <param name="meetingId">The meetingID that corresponds with the recording, if known</param>
        /// <param name="identifier">The populated <see cref="ZoomRecordingIdentifier"/> on success, otherwise null</param>
        /// <returns>True if the identifier was successfully created, otherwise false</returns>
        public static bool TryCreate(string recordingUuid, string timestamp, long? meetingId, out ZoomRecordingIdentifier identifier)
        {
            bool idIsCreatable = false;
            identifier = null;

            // A null meetingId passes, because the comparison with null is false. Zero and
            // negative values fail.
            if (!(string.IsNullOrWhiteSpace(recordingUuid) || meetingId <= 0))
            {
                identifier = new ZoomRecordingIdentifier
                {
                    RecordingUuid = recordingUuid,
                    Timestamp = timestamp,
                    MeetingId = meetingId
                };
                idIsCreatable = true;
            }

            return idIsCreatable;
        }
        
        /// <summary>
        /// The meeting ID is written only when a timestamp is present, so TryParse can read back
        /// what this produces.
        /// </summary>
        public override string ToString()
        {
            string compoundUuid = this.RecordingUuid;

            if (!string.IsNullOrWhiteSpace(Timestamp))
            {
                compoundUuid += CompoundRecordingIdDelimiter + Timestamp;

                if (MeetingId.HasValue)
                {
                    compoundUuid += $"{CompoundRecordingIdDelimiter}{MeetingId}";
                }
            }

            return compoundUuid;
        }

        public string ToUuidAndTimestampOnlyString()
        {
            string compoundUuid = this.RecordingUuid;

            if (!string.IsNullOrWhiteSpace(Timestamp))
            {
                compoundUuid += CompoundRecordingIdDelimiter + Timestamp;
            }

            return compoundUuid;
        }

        /// <summary>
        /// Gets the compound identifier version of a recording UUID. The UUID is required,
        /// and the meeting ID, if provided, must be positive. Otherwise an empty string
        /// is returned rather than the new ID
        /// </summary>
        /// <param name="recordingUuid">The recording UUID component of the identifier</param>
        /// <param name="timestamp">The timestamp component of the identifier</param>
        /// <param name="meetingId">The meetingId component of the identifier</param>
        /// <returns>If successful, the compound identifier string, otherwise an empty string</returns>
        public static string GetCompoundRecordingUuid(string recordingUuid, string timestamp, long? meetingId)
        {
            if(TryCreate(recordingUuid, timestamp, meetingId, out ZoomRecordingIdentifier identifier))
                return identifier.ToString();
            return string.Empty;
        }

        /// <summary>
        /// Removes the meeting ID from a compound ID. Input that cannot be parsed is returned as it
        /// is.
        /// </summary>
        public static string GetUuidAndTimestampOnlyCompoundRecordingUuid(string recordingUuid)
        {
            if (TryParse(recordingUuid, out ZoomRecordingIdentifier recordingIdentifier))
                return recordingIdentifier.ToUuidAndTimestampOnlyString();
            return recordingUuid;
        }
    }
}
