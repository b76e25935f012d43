/*
 * Turns recording files into timed streams and works out cuts, each a span of a stream given as an
 * offset from its start and a length. Streams from ConvertZoomRecordingToStreams feed
 * CreateCutsForStreams, which opens cuts at an event time with only an offset;
 * CompleteCutsOnStreams then gives them durations up to an end time and carries them into other
 * streams of the same type that the span reaches. Both completion paths pass each cut through
 * AdjustCutWithRecordingPauses, which shifts and trims it so paused time is not counted, using
 * pauses that GetMeetingPauseTimesInRecordings builds from paused and resumed events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Talmevel.Log.Application;
using Logger = Talmevel.Log.Application.ApplicationLogger;
using Talmevel.MeetingImport.Lib.Models;

namespace Talmevel.MeetingImport.Lib.Utils
{
    public class ZoomRecordingStream
    {
        /// <summary>
        /// Key for this stream in the cut dictionaries that CreateCutsForStreams and
        /// CompleteCutsOnStreams return.
        /// </summary>
        public Guid StreamPublicId { get; set; }

        /// <summary>
        /// Tested with HasFlag against the flag sets in CreateCutsForStreams, and compared for
        /// equality when a cut is carried into other streams.
        /// </summary>
        public ZoomRecordingType RecordingType { get; set; }

        /// <summary>
        /// Absolute span of the stream. Cut offsets are measured from StartTime, and both bounds
        /// count as inside when testing an event time.
        /// </summary>
        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        /// <summary>
        /// Set to an empty list by ConvertZoomRecordingToStreams; the cut methods here return
        /// dictionaries and never fill it.
        /// </summary>
        public List<ZoomRecordingCut> Cuts { get; set; }

        /// <summary>
        /// Builds one stream per dictionary entry, using the key as StreamPublicId and copying the
        /// file's times and type. RecordingType.Value throws InvalidOperationException when a file
        /// has no recording type.
        /// </summary>
        public static List<ZoomRecordingStream> ConvertZoomRecordingToStreams(Dictionary<Guid, RecordingFile> recordingsByStream)
        {
            return recordingsByStream.Select(r => new ZoomRecordingStream
            {
                StreamPublicId = r.Key,
                StartTime = r.Value.StartTime,
                Cuts = new List<ZoomRecordingCut>(),
                RecordingType = r.Value.RecordingType.Value,
                EndTime = r.Value.EndTime
            }).ToList();
        }

        /// <summary>
        /// Opens a cut at eventTime in each stream that is running at that moment and whose type is
        /// not in fileTypesToKeep, but only when at least one stream's type is contained in
        /// requiredFileTypes; otherwise the result is empty. Each cut gets only RelativeStartTime,
        /// and Duration stays zero until CompleteCutsOnStreams sets it.
        /// </summary>
        public static Dictionary<Guid, ZoomRecordingCut> CreateCutsForStreams(List<ZoomRecordingStream> recordingStreams, ZoomRecordingType fileTypesToKeep, ZoomRecordingType requiredFileTypes, DateTime eventTime)
        {
            var streamCuts = new Dictionary<Guid, ZoomRecordingCut>();
            var streamsToCut = new List<ZoomRecordingStream>();

            // HasFlag is true when every bit of the stream's type is also set in
            // requiredFileTypes, so a type whose value is zero passes too.
            if (recordingStreams.Any(s => requiredFileTypes.HasFlag(s.RecordingType)))
            {
                // Both bounds are inclusive: for a stream from 10:00 to 10:30, events at 10:00 and
                // at 10:30 both select it.
                streamsToCut = recordingStreams.Where(s =>
                    eventTime >= s.StartTime
                    && eventTime <= s.EndTime
                    && !fileTypesToKeep.HasFlag(s.RecordingType)).ToList();
            }

            foreach (var cutStream in streamsToCut)
            {
                // Offset from the stream's own start: a stream starting at 10:00 with an event at
                // 10:05 gives RelativeStartTime of 5 minutes. Add throws if two selected streams
                // share a StreamPublicId.
                streamCuts.Add(cutStream.StreamPublicId, new ZoomRecordingCut
                {
                    RelativeStartTime = eventTime.Subtract(cutStream.StartTime)
                });
            }

            return streamCuts;
        }

        /// <summary>
        /// Gives each open cut a duration ending at cutsEndTime or at its stream's end, whichever
        /// comes first. When the stream ends first, it adds cuts on other streams of the same type
        /// that cutsEndTime falls in or that the cut spans whole. Every such cut is adjusted for
        /// pauses, and a cut whose stream is not found is kept as it came and logged.
        /// </summary>
        public static Dictionary<Guid, ZoomRecordingCut> CompleteCutsOnStreams(List<ZoomRecordingStream> zoomStreams, Dictionary<Guid, ZoomRecordingCut> unfinishedCuts, DateTime cutsEndTime, List<ZoomRecordingPause> zoomRecordingPauses)
        {
            var completedCuts = new Dictionary<Guid, ZoomRecordingCut>();

            foreach (var streamCut in unfinishedCuts)
            {
                // The same cut object is stored, so the Duration assignments below also set it on
                // the instance held in unfinishedCuts; the adjusted copy then replaces it only in
                // completedCuts.
                completedCuts.Add(streamCut.Key, streamCut.Value);

                // SingleOrDefault gives null when no stream has this id and throws if more than
                // one does.
                var currentStream = zoomStreams.Where(s => s.StreamPublicId == streamCut.Key).SingleOrDefault();

                if (currentStream != null)
                {
                    // The cut ends inside this stream. Example: stream from 10:00, cut at offset 5
                    // min, cutsEndTime 10:20 gives 20 − 5 = 15 minutes.
                    if (currentStream.EndTime >= cutsEndTime)
                    {
                        var recordingDurationTillCutIsEnded = cutsEndTime.Subtract(currentStream.StartTime);

                        completedCuts[streamCut.Key].Duration = recordingDurationTillCutIsEnded.Subtract(streamCut.Value.RelativeStartTime);
                        completedCuts[streamCut.Key] = AdjustCutWithRecordingPauses(completedCuts[streamCut.Key], currentStream, zoomRecordingPauses);
                    }
                    else
                    {
                        // The stream ends before cutsEndTime, so the cut runs to its end: a stream
                        // from 10:00 to 10:12 with offset 5 min gives 12 − 5 = 7 minutes.
                        var recordingDuration = currentStream.EndTime.Subtract(currentStream.StartTime);

                        completedCuts[streamCut.Key].Duration = recordingDuration.Subtract(streamCut.Value.RelativeStartTime);
                        completedCuts[streamCut.Key] = AdjustCutWithRecordingPauses(completedCuts[streamCut.Key], currentStream, zoomRecordingPauses);

                        // The filter checks only id and type, not times, so the two conditions
                        // below choose which of these streams get a cut.
                        var streamsToCutThrough = zoomStreams.Where(s => s.StreamPublicId != streamCut.Key && s.RecordingType == currentStream.RecordingType).ToList();

                        foreach (var laterStream in streamsToCutThrough)
                        {
                            // Absolute start of the original cut, used to test whether a stream
                            // begins after it.
                            var cutStartTime = currentStream.StartTime.Add(streamCut.Value.RelativeStartTime);

                            // cutsEndTime falls inside this stream, bounds included, so the cut
                            // covers it from its start up to cutsEndTime: a stream starting 10:15
                            // with cutsEndTime 10:20 gives offset zero and 5 minutes.
                            if (cutsEndTime >= laterStream.StartTime && cutsEndTime <= laterStream.EndTime)
                            {
                                var cutWithinStream = new ZoomRecordingCut
                                {
                                    RelativeStartTime = TimeSpan.Zero,
                                    Duration = cutsEndTime.Subtract(laterStream.StartTime)
                                };

                                cutWithinStream = AdjustCutWithRecordingPauses(cutWithinStream, laterStream, zoomRecordingPauses);

                                completedCuts.Add(laterStream.StreamPublicId, cutWithinStream);
                            }
                            else if (cutStartTime < laterStream.StartTime && cutsEndTime > laterStream.EndTime)
                            {
                                // The cut starts before this stream and ends after it, so the
                                // whole stream is covered. Streams that meet neither condition get
                                // no cut.
                                var cutWithinStream = new ZoomRecordingCut
                                {
                                    RelativeStartTime = TimeSpan.Zero,
                                    Duration = laterStream.EndTime.Subtract(laterStream.StartTime)
                                };

                                cutWithinStream = AdjustCutWithRecordingPauses(cutWithinStream, laterStream, zoomRecordingPauses);

                                completedCuts.Add(laterStream.StreamPublicId, cutWithinStream);
                            }
                        }
                    }
                }
                else
                {
                    // The cut stays in the result with the Duration it came in with, zero if it
                    // came from CreateCutsForStreams, and without pause adjustment.
                    Logger.LogSafe(EventDefinition.ZoomLib_ZoomRecordingStream_CompleteCutsOnStreams_FailedToFindStreamError, streamCut.Key);
                }
            }

            return completedCuts;
        }

        /// <summary>
        /// Returns a new cut, leaving the input untouched, with offset and length moved so that
        /// paused time within the stream is not counted. Pauses are walked in start order, and each
        /// one shifts the cut earlier, trims its end, empties it, trims its start or shortens it,
        /// depending on how the two overlap. A null or empty pause list gives an equal copy.
        /// </summary>
        public static ZoomRecordingCut AdjustCutWithRecordingPauses(ZoomRecordingCut unadjustedCut, ZoomRecordingStream recordingStreamForCut, List<ZoomRecordingPause> zoomRecordingPauses)
        {
            ZoomRecordingCut adjustedCut = new ZoomRecordingCut();
            adjustedCut.RelativeStartTime = unadjustedCut.RelativeStartTime;
            adjustedCut.Duration = unadjustedCut.Duration;

            if (zoomRecordingPauses != null && zoomRecordingPauses.Count > 0)
            {
                // Work in absolute time: stream start plus offset, then that start plus duration.
                DateTime adjustedCutStartAbsoluteTime = recordingStreamForCut.StartTime.Add(unadjustedCut.RelativeStartTime);
                DateTime cutEndAbsoluteTime = adjustedCutStartAbsoluteTime.Add(unadjustedCut.Duration);
                // Only pauses that begin inside the stream's span and before the cut ends can
                // affect it. They are copied so that the start-time shifting in the loop leaves
                // the caller's pauses unchanged.
                List<ZoomRecordingPause> stipulatedZoomRecordingPauses =
                    zoomRecordingPauses.Where(pause => pause.PauseStartTime >= recordingStreamForCut.StartTime &&
                    pause.PauseStartTime <= recordingStreamForCut.EndTime && pause.PauseStartTime < cutEndAbsoluteTime)
                    .OrderBy(pause => pause.PauseStartTime)
                    .Select((pause) => new ZoomRecordingPause { PauseStartTime = pause.PauseStartTime, PauseDuration = pause.PauseDuration })
                    .ToList();

                for (int i = 0; i < stipulatedZoomRecordingPauses.Count; i++)
                {
                    ZoomRecordingPause currentPause = stipulatedZoomRecordingPauses[i];
                    DateTime currentPauseEndTime = currentPause.PauseStartTime.Add(currentPause.PauseDuration);

                    // The pause ends at or before the cut starts, so the cut moves earlier by the
                    // pause length. Example: stream 10:00, cut at 10:20 for 5 min, pause at 10:05
                    // for 3 min gives start 10:17, offset 17 min and end 10:22.
                    if (adjustedCutStartAbsoluteTime >= currentPauseEndTime)
                    {
                        adjustedCutStartAbsoluteTime = adjustedCutStartAbsoluteTime.Subtract(currentPause.PauseDuration);
                        cutEndAbsoluteTime = adjustedCutStartAbsoluteTime.Add(adjustedCut.Duration);
                        adjustedCut.RelativeStartTime = adjustedCutStartAbsoluteTime.Subtract(recordingStreamForCut.StartTime);

                        // Later pauses move earlier by the same amount, so they are compared in
                        // the same shifted timeline as the cut.
                        for (int nextPauses = i + 1; nextPauses < stipulatedZoomRecordingPauses.Count; nextPauses++)
                        {
                            stipulatedZoomRecordingPauses[nextPauses].PauseStartTime = stipulatedZoomRecordingPauses[nextPauses].PauseStartTime - currentPause.PauseDuration;
                        }
                    }
                    else if (adjustedCutStartAbsoluteTime <= currentPause.PauseStartTime && cutEndAbsoluteTime >= currentPause.PauseStartTime && cutEndAbsoluteTime <= currentPauseEndTime)
                    {
                        // The cut starts at or before the pause and ends within it, so its tail is
                        // trimmed to the pause start: a cut from 10:00 to 10:10 with a pause at
                        // 10:06 for 5 min gives 10 − 4 = 6 minutes.
                        TimeSpan durationToSubtract = cutEndAbsoluteTime.Subtract(currentPause.PauseStartTime);
                        adjustedCut.Duration = adjustedCut.Duration.Subtract(durationToSubtract);
                        cutEndAbsoluteTime = currentPause.PauseStartTime;
                    }
                    else if (adjustedCutStartAbsoluteTime >= currentPause.PauseStartTime && cutEndAbsoluteTime <= currentPauseEndTime)
                    {
                        // The cut lies wholly within the pause, so nothing of it remains.
                        adjustedCut.Duration = TimeSpan.Zero;
                    }
                    else if (adjustedCutStartAbsoluteTime >= currentPause.PauseStartTime && adjustedCutStartAbsoluteTime <= currentPauseEndTime &&
                        cutEndAbsoluteTime > currentPauseEndTime)
                    {
                        // The cut starts inside the pause and runs past it, so the paused part is
                        // dropped and the start moves to the pause start. Example: pause at 10:05
                        // for 4 min, cut from 10:07 to 10:15 gives start 10:05 and 8 − 2 = 6
                        // minutes.
                        TimeSpan durationToSubtract = currentPauseEndTime.Subtract(adjustedCutStartAbsoluteTime);
                        adjustedCutStartAbsoluteTime = currentPauseEndTime.Subtract(currentPause.PauseDuration);
                        adjustedCut.RelativeStartTime = adjustedCutStartAbsoluteTime.Subtract(recordingStreamForCut.StartTime);
                        adjustedCut.Duration = adjustedCut.Duration.Subtract(durationToSubtract);
                    }
                    else if (adjustedCutStartAbsoluteTime <= currentPause.PauseStartTime && cutEndAbsoluteTime >= currentPauseEndTime)
                    {
                        // The cut contains the whole pause, so only the pause length is removed: a
                        // cut from 10:00 to 10:20 with a pause at 10:05 for 3 min gives 17
                        // minutes.
                        adjustedCut.Duration = adjustedCut.Duration.Subtract(currentPause.PauseDuration);
                    }
                }
            }

            return adjustedCut;
        }

        /// <summary>
        /// Get the list of meeting pauses to be applied to the cuts based on recording paused-resumed events.
        /// </summary>
        /// <param name="zoomRecordingFiles">List of Recording file info</param>
        /// <param name="pauseResumeEvents">List of paused and resumed events occurred during the meeting</param>
        /// <returns>List of Meeting pauses</returns>
        public static List<ZoomRecordingPause> GetMeetingPauseTimesInRecordings(List<RecordingFile> zoomRecordingFiles, List<ZoomRecordingEvent> pauseResumeEvents)
        {
            // Builds pauses from paused and resumed events. Each pause runs from a paused event to
            // the next resumed event. If another pause or the end of the list comes first, it runs
            // to the end of the recording file whose span strictly contains the pause time. Throws
            // ArgumentException when either list is null.
            List<ZoomRecordingPause> zoomRecordingPauses = new List<ZoomRecordingPause>();
            // Keyed by file start time, so files sharing a start time are kept once, the first one
            // seen.
            Dictionary<DateTime, (DateTime, DateTime)> recordingTimings = new Dictionary<DateTime, (DateTime, DateTime)>();

            if (zoomRecordingFiles == null)
            {
                throw new ArgumentException($"{nameof(zoomRecordingFiles)} cannot be null");
            }

            if (pauseResumeEvents == null)
            {
                throw new ArgumentException($"{nameof(pauseResumeEvents)} cannot be null");
            }

            foreach (RecordingFile zoomRecordingFile in zoomRecordingFiles)
            {
                if (!recordingTimings.ContainsKey(zoomRecordingFile.StartTime))
                {
                    recordingTimings.Add(zoomRecordingFile.StartTime, (zoomRecordingFile.StartTime, zoomRecordingFile.EndTime));
                }
            }

            // Sorting makes the pairing follow event time whatever the input order; OrderBy builds
            // a new list, so the caller's list is not reordered.
            pauseResumeEvents = pauseResumeEvents.OrderBy(e => e.EventTime).ToList();
            TimeSpan durationToAdd = TimeSpan.Zero;
            DateTime? recordingPausedTime = null;
            bool isProgressingWithPauses = false;

            foreach (ZoomRecordingEvent pauseResumeEvent in pauseResumeEvents)
            {
                // Types are compared after ToLower, so case does not matter. A null EventType
                // throws, and any other type is skipped.
                if (pauseResumeEvent.EventType.ToLower().Equals("recording.paused"))
                {
                    // A second paused event with no resume in between closes the earlier pause at
                    // the end of the file containing it. Example: paused at 10:05, paused again at
                    // 10:30, file from 10:00 to 10:20 gives a 15-minute pause at 10:05.
                    if (isProgressingWithPauses)
                    {
                        // The cast to DateTime? makes FirstOrDefault return null instead of
                        // DateTime.MinValue when no file matches. The bounds are strict, so a
                        // pause exactly at a file's start or end finds none.
                        DateTime? correspondingResumeTime = recordingTimings.Where((recordingTimes) => recordingTimes.Value.Item1 < recordingPausedTime.Value &&
                            recordingTimes.Value.Item2 > recordingPausedTime.Value).Select((recordingTimes) => (DateTime?)recordingTimes.Value.Item2).FirstOrDefault();

                        if (correspondingResumeTime.HasValue)
                        {
                            zoomRecordingPauses.Add(new ZoomRecordingPause
                            {
                                PauseStartTime = recordingPausedTime.Value,
                                PauseDuration = correspondingResumeTime.Value.Subtract(recordingPausedTime.Value)
                            });
                        }
                        else
                        {
                            Logger.LogSafe(EventDefinition.ZoomSessionUploadWorker_GetPausesForMeeting_UnableToFindRecording, recordingPausedTime.Value);
                        }
                    }

                    // Enter the paused state; durationToAdd is only used within the resume branch.
                    isProgressingWithPauses = true;
                    recordingPausedTime = pauseResumeEvent.EventTime;
                    durationToAdd = TimeSpan.Zero;
                }
                else if (pauseResumeEvent.EventType.ToLower().Equals("recording.resumed"))
                {
                    // A resume with no open pause is ignored. Example: paused at 10:05, resumed at
                    // 10:08 gives a 3-minute pause starting at 10:05.
                    if (isProgressingWithPauses && recordingPausedTime.HasValue)
                    {
                        durationToAdd = pauseResumeEvent.EventTime.Subtract(recordingPausedTime.Value);

                        zoomRecordingPauses.Add(new ZoomRecordingPause
                        {
                            PauseStartTime = recordingPausedTime.Value,
                            PauseDuration = durationToAdd
                        });
                    }

                    isProgressingWithPauses = false;
                }
            }

            // A pause still open after the last event is closed the same way as a repeated pause,
            // at the end of the file that contains it, or logged and dropped when no file does.
            if (isProgressingWithPauses)
            {
                DateTime? correspondingResumeTime = recordingTimings.Where((recording) => recording.Value.Item1 < recordingPausedTime.Value &&
                    recording.Value.Item2 > recordingPausedTime)
                    .Select((recording) => (DateTime?)recording.Value.Item2).FirstOrDefault();
                if (correspondingResumeTime.HasValue)
                    zoomRecordingPauses.Add(new ZoomRecordingPause
                    {
                        PauseStartTime = recordingPausedTime.Value,
                        PauseDuration = correspondingResumeTime.Value.Subtract(recordingPausedTime.Value)
                    });
                else
                {
                    Logger.LogSafe(EventDefinition.ZoomSessionUploadWorker_GetPausesForMeeting_UnableToFindRecording, recordingPausedTime.Value);
                }
            }

            return zoomRecordingPauses;
        }
    }
}
