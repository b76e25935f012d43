using System;
using System.Collections.Generic;

namespace Talmevel.Shared.Helpers
{
    /// <summary>
    /// Functions for generating various caption content formats from caption data
    /// </summary>
    public class CaptionVTTHelpers
    {
        private const string headerText = "WEBVTT";
        /// <summary>
        /// Times over 24 hours lose the day part, since hh holds only hours within a day.
        /// </summary>
        private const string vttTimeFormat = @"hh\:mm\:ss\.fff";

        /// <summary>
        /// Write captions to a captions writers in VTT Format
        /// </summary>
        /// <param name="timedCaptions">Captions in the format of timespan and string pairs</param>
        /// <param name="endTime">Length of the content that has captions, if known</param>
        /// <param name="captionWriter">Action used to write captions out to the content</param>
        /// <param name="escape">Whether HTML escape or not</param>
        public static void WriteToWriter(List<Tuple<double, string>> timedCaptions, double? endTime, Action<string> captionWriter, bool escape)
        {

            // Each line is written as the text followed by the platform newline, through two
            // writer calls.
            Action<string> captionWriteLine = (line) =>
            {
                captionWriter(line);
                captionWriter(System.Environment.NewLine);
            };

            captionWriteLine(headerText);
            captionWriteLine(string.Empty);

            // Cues are numbered from 1 in list order; the list is assumed sorted by start time in
            // seconds.
            for (int i = 0; i < timedCaptions.Count; i++)
            {
                var timeAndCaption = timedCaptions[i];
                var startSpan = TimeSpan.FromSeconds(timeAndCaption.Item1);
                // A cue ends where the next one starts; the last cue ends at endTime, or at its
                // own start when endTime is unknown.
                var endSpan = i + 1 < timedCaptions.Count ? TimeSpan.FromSeconds(timedCaptions[i + 1].Item1) : endTime.HasValue ? TimeSpan.FromSeconds((double)endTime) : startSpan;

                var startTime = startSpan.ToString(vttTimeFormat);
                var end = endSpan.ToString(vttTimeFormat);
                // A null caption stays null and is written as is.
                var caption = timeAndCaption.Item2 != null ? timeAndCaption.Item2.Trim() : timeAndCaption.Item2;

                captionWriteLine((i + 1).ToString());
                captionWriteLine(
                    string.Format(
                        "{0} --> {1}",
                        startTime,
                        end)
                    );

                captionWriteLine(
                    escape ? System.Web.HttpUtility.HtmlEncode(caption) : caption);
                captionWriteLine(string.Empty);
            }
        }
    }
}
