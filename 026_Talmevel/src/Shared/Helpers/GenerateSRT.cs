using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Talmevel.Shared.Helpers
{
    public class GenerateSRT
    {
        /// <summary>
        /// SRT uses a comma before the milliseconds, where WebVTT uses a period.
        /// </summary>
        private const string c_srtTimeFormat = @"hh\:mm\:ss\,fff";

        /// <summary>
        /// Write captions to a captions writers in SRT Format
        /// </summary>
        /// <param name="timedCaptions">Captions in the format of timespan and string pairs</param>
        /// <param name="endTime">Length of the content that has captions, if known</param>
        /// <param name="captionWriter">Action used to write captions out to the content</param>
        /// <param name="escape">Whether HTML escape or not</param>
        /// <param name="maxCharsPerEntry">Maximum number of characters allowed per caption entry</param>
        public static void WriteSRTToWriter(List<Tuple<double, string>> timedCaptions, double? endTime, Action<string> captionWriter, bool escape, int? maxCharsPerEntry)
        {
            // maxCharsPerEntry is used to control the maximum number of bytes we can embed into captionformats
            // and add "..." in the end if truncation needed
            int truncationLength = Int32.MaxValue;
            // Example: maxCharsPerEntry 10 gives 7 kept characters plus "..."; a limit below 3
            // keeps none and appends only as many periods as the limit.
            string periods = null;
            if (maxCharsPerEntry.HasValue)
            {
                // Math.Max keeps the Substring length from going negative for limits under 3.
                truncationLength = Math.Max(0, maxCharsPerEntry.Value - 3);
                periods = new string('.', maxCharsPerEntry.Value - truncationLength);
            }

            for (int i = 0; i < timedCaptions.Count; i++)
            {
                var timeAndCaption = timedCaptions[i];
                var startSpan = TimeSpan.FromSeconds(timeAndCaption.Item1);
                var endSpan = i + 1 < timedCaptions.Count ? TimeSpan.FromSeconds(timedCaptions[i + 1].Item1) : endTime.HasValue ? TimeSpan.FromSeconds((double)endTime) : startSpan;

                var startTime = startSpan.ToString(c_srtTimeFormat);
                var end = endSpan.ToString(c_srtTimeFormat);
                var caption = timeAndCaption.Item2 != null ? timeAndCaption.Item2.Trim() : timeAndCaption.Item2;

                // Replacing 2+ blank lines with a single blank line to workaround bug
                // LocalPlatform does not parse srt file correctly if there are more than one empty line
                if (!escape && !String.IsNullOrEmpty(caption))
                {
                    // Only runs when not escaping; any run of two or more CR or LF characters,
                    // which also matches a single CRLF, becomes one newline.
                    caption = Regex.Replace(caption, @"[\r\n]{2,}", System.Environment.NewLine);
                }

                // Truncate caption text if exceeding the maximum number of bytes
                if (maxCharsPerEntry.HasValue && caption != null && caption.Length > maxCharsPerEntry.Value)
                {
                    // Captions at or under the limit are left whole; longer ones come out exactly
                    // maxCharsPerEntry characters long.
                    caption = caption.Substring(0, truncationLength) + periods;
                }

                // SRT cues are separated by the blank line written at the end of each cue; no
                // header is written.
                captionWriter((i + 1).ToString());
                captionWriter(System.Environment.NewLine);
                captionWriter(
                    string.Format(
                        "{0} --> {1}",
                        startTime,
                        end)
                    );

                captionWriter(System.Environment.NewLine);
                captionWriter(
                    escape ? System.Web.HttpUtility.HtmlEncode(caption) : caption);

                captionWriter(System.Environment.NewLine);
                captionWriter(System.Environment.NewLine);
            }
        }
    }
}
