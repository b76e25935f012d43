using System;

namespace Talmevel.Shared
{
    /// <summary>
    /// Sequential guid builder: keeps the random first ten bytes of a new guid and overwrites the
    /// last six with a day count and a time-of-day count.
    /// </summary>
    public static class TalmevelGuid
    {
        public static Guid NewGuid()
        {
            // Creates a new sequential guid
            // The reason we create new sequential guids is to speed up SQL inserts by having the IDs insert in sequence
            var guid = Guid.NewGuid();
            
            var guidArray = guid.ToByteArray();

            var baseDate = new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            // Time of day is multiplied by 0.3, so 12:00 (43,200,000 ms) becomes 12,960,000 and
            // the count tops out just under 25,920,000 at midnight.
            var now = DateTime.UtcNow;

            // Get the days and milliseconds which will be used to build the byte string 
            var days = (now - baseDate).Days;
            // this should return 1 millisecond per tick, but since tick to milliseconds is not an int value, we don't get 1 millisecond per tick
            // See: https://msdn.microsoft.com/en-us/library/system.timespan.ticks.aspx?cs-save-lang=1&cs-lang=csharp#code-snippet-2
            var milliSeconds = (int)(now.TimeOfDay.TotalMilliseconds * 3.0d / 10.0d);

            // Convert to a byte array
            // Note that SQL Server is accurate to 1/300th of a second 
            // so we divide by 3.333333 rather than 3.3
            // Use lowest byte part of guid time to minimize overlap between machine guids
            var daysArray = BitConverter.GetBytes(days);
            var milliSecondsArray = BitConverter.GetBytes(milliSeconds);
            
            // Bytes 10-11 take the low two bytes of the day count since 1900, stored high byte
            // first; days past 65535 wrap around.
            guidArray[10] = daysArray[1];
            guidArray[11] = daysArray[0];
            // Bytes 12-15 take the scaled time-of-day count, high byte first, so later times
            // within a day give larger bytes.
            guidArray[12] = milliSecondsArray[3];
            guidArray[13] = milliSecondsArray[2];
            guidArray[14] = milliSecondsArray[1];
            guidArray[15] = milliSecondsArray[0];

            // Reconstruct the guid
            return new Guid(guidArray);
        }
    }
}
