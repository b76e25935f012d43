namespace Talmevel.MeetingImport.Lib.Models.Api.Zoom
{
    /// <summary>
    /// These numeric values are sent by the Zoom API, so they must not be renumbered.
    /// </summary>
    public enum ZoomMeetingType
    {
        //////////////////////////////////////////////////////////////////////////
        // Values are part of API and cannot be edited. Refer to docs for info.
        // https://devdocs.zoom.us/reference/meeting-type
        //////////////////////////////////////////////////////////////////////////
        // Meetings
        InstantMeeting = 1,
        ScheduledMeeting = 2,
        RecurringMeetingWithNoFixedTime = 3,
        /// <summary>
        /// This is the only type with no scheduled event behind it.
        /// </summary>
        MeetingUsingPersonalMeetingID = 4, // PMI, no event is created
        // Webinars
        Webinar = 5,
        RecurringWebinarWithNoFixedTime = 6,

        PersonalAudioConference = 7,
        RecurringMeetingWithFixedTime = 8,
        RecurringWebinarWithFixedTime = 9,
    }
}
