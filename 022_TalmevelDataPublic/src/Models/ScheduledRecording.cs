using System;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// A scheduled recording of the legacy API (IRecorderScheduleEntryRepository.*ScheduledRecordingPublic).
    /// </summary>
    public class ScheduledRecording : ModelBase<Guid>
    {
    }

    /// <summary>
    /// The values a legacy API scheduled recording is created with.
    /// </summary>
    public class ScheduledRecordingCreate
    {
    }

    /// <summary>
    /// The values a legacy API scheduled recording is updated with.
    /// </summary>
    public class ScheduledRecordingUpdate
    {
    }
}
