using System;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// An entry of a remote recorder's schedule, read and written through IRecorderScheduleEntryRepository.
    /// </summary>
    public class RecorderScheduleEntry : ModelBase<Guid>
    {
    }
}
