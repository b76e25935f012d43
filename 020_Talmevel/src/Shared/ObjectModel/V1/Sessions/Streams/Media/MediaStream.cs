using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Talmevel.Common.Media.ObjectModel;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Events;
using Talmevel.Shared.ObjectModel.V1.Volatile;

namespace Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media
{
    /// <summary>
    /// A stream owning a set of media files. Duration comes from the timed base and is adjusted by
    /// RepairStreamDuration.
    /// </summary>
    [Serializable]
    [DataContract(IsReference = true)]
    [TalmevelObject(TalmevelObjectType.MediaStream)]
    public class MediaStream : Stream
    {
        /// <summary>
        /// The media files owned by the media stream.
        /// </summary>
        [DataMember]
        public IList<MediaFile> MediaFiles { get; set; }

        /// <summary>
        /// The default container type for media files created for this stream.
        /// </summary>
        [DataMember]
        public ContainerType MediaFilesDefaultContainerType { get; set; }

        /// <summary>
        /// The type of this media stream.
        /// </summary>
        [DataMember]
        public StreamType StreamType { get; set; }

        /// <summary>
        /// The preferred container type of the media files if macs are viewing the stream
        /// </summary>
        [DataMember]
        public ContainerType? ViewerMediaFileContainerType { get; set; }

        /// <summary>
        /// The preferred container type of the edit media files
        /// </summary>
        [DataMember]
        public ContainerType? EditMediaFileContainerType { get; set; }

        [Obsolete("Member has been fully deprecated. Do not use.", true)]
        public ContainerType? EditMediaFileLegacyContainerType { get; set; }

        /// <summary>
        /// Gets a value indicating whether this media stream is a primary stream.
        /// </summary>
        public bool IsPrimary
        {
            // Only the Primary stream type counts as primary.
            get { return this.StreamType == StreamType.Primary; }
        }

        /// <summary>
        /// Whether or not this stream contains usable audio and/or video files
        /// </summary>
        [DataMember]
        public bool IsValid { get; set; }

        /// <summary>
        /// True if the lower bitrate is purged by LZA, otherwise false.  Defaults to false.
        /// </summary>
        [DataMember]
        public bool LowerBitratePurged { get; set; }

        /// <summary>
        /// The thumbnails taken from this stream.
        /// </summary>
        [Volatile(PropertyNames.Thumbnails, RelatedPropertyName = Event.PropertyNames.Stream)]
        public IList<Thumbnail> Thumbnails
        {
            get { return Get<IList<Thumbnail>>(PropertyNames.Thumbnails); }
            set { Set(PropertyNames.Thumbnails, value); }
        }

        /// <summary>
        /// Constants that represent property names that are used to access individual properties of the
        /// underlying property collection
        /// </summary>
        public new static class PropertyNames
        {
            public const string Thumbnails = "MediaStream_Thumbnails";
        }

        /// <summary>
        /// This overrides the duration value in the media stream if the end value is less than the start value
        /// of the media. This method will update the SignalInfo object that this media stream was attached to.
        /// </summary>
        public void RepairStreamDuration()
        {
            // Changes of 2 seconds or less to the stored Duration are ignored. MediaFiles must not
            // be null.
            TimeSpan threshHold = new TimeSpan(0, 0, 2);
            // With no Valid file the duration becomes zero. Otherwise all files, including those
            // that are not Valid, contribute their tracks.
            if (this.MediaFiles.Where(mediaFile => mediaFile.DetectionResult == DetectionResult.Valid).ToList().Count == 0)
            {
                this.Duration = TimeSpan.FromSeconds(0);
            }
            else
            {
                TimeSpan stmStart = TimeSpan.MaxValue;
                // Both values are minimums. The result runs from the earliest start to the
                // earliest end, so it covers only the span shared by every track. For example,
                // tracks from 1 to 60 seconds and from 0 to 58 seconds give 0 to 58, a duration of
                // 58 seconds.
                TimeSpan stmEnd = TimeSpan.MaxValue;
                foreach (var mediaFile in this.MediaFiles)
                {
                    foreach (var content in mediaFile.AllMediaFileContents)
                    {
                        if (content.RelativeStart < stmStart)
                        {
                            stmStart = content.RelativeStart;
                        }
                        if (content.RelativeEnd < stmEnd)
                        {
                            stmEnd = content.RelativeEnd;
                        }
                    }
                }

                // If no file has a track, both values stay at MaxValue and Duration is left
                // unchanged.
                if (stmStart < TimeSpan.MaxValue && stmEnd < TimeSpan.MaxValue)
                {
                    // A negative start is clamped to zero, and an end earlier than the start
                    // collapses the span to zero length. A zero span never replaces Duration.
                    stmStart = stmStart < TimeSpan.Zero ? TimeSpan.Zero : stmStart;
                    stmEnd = (stmEnd < stmStart) ? stmStart : stmEnd;

                    TimeSpan newDuration = stmEnd - stmStart;
                    if (newDuration > TimeSpan.Zero)
                    {
                        // Replaces Duration only when it differs by more than 2 seconds. For
                        // example, a stored 60 seconds against a computed 61.5 seconds is kept,
                        // but against 63 seconds it is replaced.
                        if (newDuration <= TimeSpan.Zero || Math.Abs((this.Duration - newDuration).Ticks) > threshHold.Ticks)
                        {
                            this.Duration = newDuration;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This overrides the duration value in the media stream if the end value is less than the start value
        /// of the media. This method will update the SignalInfo object that this media stream was attached to.
        /// </summary>
        [Obsolete]
        public void RepairStreamDurationLegacy()
        {
            // 20000000 ticks is 2 seconds.
            const long threshHold = 20000000;
            var signalDuration = Duration;

            if (MediaFiles.Any(mediaFile => mediaFile.DetectionResult == DetectionResult.Valid))
            {
                // A non-positive stored duration is always replaced by the shortest track
                // duration, whatever the threshold.
                var useShortestPrimary = (signalDuration <= TimeSpan.Zero);

                var shortestMediaFileDuration = TimeSpan.MaxValue;
                foreach (var mediaFile in MediaFiles)
                {
                    // AudioContents and VideoContents must not be null here, unlike in
                    // AllMediaFileContents.
                    foreach (var audioContent in mediaFile.AudioContents)
                    {
                        shortestMediaFileDuration = audioContent.Duration < shortestMediaFileDuration ? audioContent.Duration : shortestMediaFileDuration;
                    }

                    foreach (var videoContent in mediaFile.VideoContents)
                    {
                        shortestMediaFileDuration = videoContent.Duration < shortestMediaFileDuration ? videoContent.Duration : shortestMediaFileDuration;
                    }
                }

                if (shortestMediaFileDuration != TimeSpan.MaxValue
                    && shortestMediaFileDuration > TimeSpan.Zero
                    && (useShortestPrimary || Math.Abs(signalDuration.Ticks - shortestMediaFileDuration.Ticks) >= threshHold))
                {
                    Duration = shortestMediaFileDuration;
                }
            }
            else
            {
                Duration = TimeSpan.FromSeconds(0);
            }
        }
    }
}
