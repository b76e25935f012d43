/*
 * Writes timed text entries as plain text through a caller-supplied writer: each entry becomes a
 * formatted time line, then its text (HTML-encoded when escape is set), then a blank line.
 */
using System;
using System.Collections.Generic;

namespace Talmevel.Shared.Helpers
{
    public class TimedDataPlaintextOutput
    {
        private const string timeFormat = @"hh\:mm\:ss";
        private const string timeFormatNoHours = @"mm\:ss";

        public static void WriteToWriter(
            List<Tuple<double, string>> timedData,
            Action<string> captionWriter,
            string positionFormat,
            bool escape)
        {
            Action<string> captionWriteLine = (line) =>
            {
                captionWriter(line);
                captionWriter(System.Environment.NewLine);
            };

            foreach (var timeAndCaption in timedData)
            {
                var timeSpan = TimeSpan.FromSeconds(timeAndCaption.Item1);
                // Times under one hour drop the hours field, so 75.5 seconds becomes 01:15 while
                // 3700 seconds becomes 01:01:40.
                var formattedTime = timeSpan.ToString(timeSpan.TotalHours < 1 ?  timeFormatNoHours : timeFormat);
                var caption = timeAndCaption.Item2;

                // The time is inserted wherever positionFormat places {0}.
                captionWriteLine(string.Format(positionFormat, formattedTime));
                captionWriteLine(
                    escape ? System.Web.HttpUtility.HtmlEncode(caption) : caption);
                captionWriteLine(string.Empty);
            }
        }
    }
}
