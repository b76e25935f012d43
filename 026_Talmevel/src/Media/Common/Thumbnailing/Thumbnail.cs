using Talmevel.Common;
using Talmevel.Media.Common.Encoding;
using Talmevel.Numerics.Int2;
using Talmevel.Numerics.Time;
using Talmevel.Shared.Media.ProgressTracking;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace Talmevel.Media.Common.Thumbnailing
{
    public class Thumbnail
    {
        public string ImageFile;
        public TimeSpan Pts;

        public Thumbnail(string imageFile, TimeSpan pts)
        {
            ImageFile = imageFile;
            Pts = pts;
        }

        /// <summary>
        /// Mutates the list in place: early thumbnails are clamped to the range start and those
        /// past its end are removed.
        /// </summary>
        public static void ConstrainThumbnailsByTime(List<Thumbnail> thumbnails, Range range)
        {
            ChkArg.IsNotNull(thumbnails, nameof(thumbnails));
            ChkArg.IsNotNull(range, nameof(range));

            // Iterate through the thumbnails.
            for (int i = 0; i < thumbnails.Count; i++)
            {
                // These are value types so we modify the timespan through the referenced object.
                Thumbnail thumb = thumbnails[i];
                if (thumb.Pts < range.Begin)
                {
                    thumb.Pts = range.Begin;
                }
                // If the thumbnail is after the end of the range, eject it from the returned collection.
                if (thumb.Pts > range.End)
                {
                    // The index is decremented after removal so the next element, which shifts
                    // into this slot, is not skipped.
                    thumbnails.RemoveAt(i--);
                }
            }
        }

        // Constructs periodic thumbnails for the given Media File
        public static List<Thumbnail> CreatePeriodicThumbnails(CancellationToken cancellationToken,
                                                               IThumbnailer thumbnailer,
                                                               MediaFile videoFile,
                                                               ImageEncoderProperties imageEncoderProperties,
                                                               TimeSpan ptsInterval,
                                                               ResizeMode resizeMode,
                                                               IProgressNodeBuilder progress,
                                                               string filenamePrefix,
                                                               string filenameSuffix)
        {
            ChkArg.IsNotNull(thumbnailer, nameof(thumbnailer));
            ChkArg.IsNotNull(imageEncoderProperties, nameof(imageEncoderProperties));
            ChkArg.IsNotNull(videoFile, nameof(videoFile));
            ChkArg.IsNotNull(videoFile.Location, $"{nameof(videoFile)}.{nameof(videoFile.Location)}");
            ChkExpect.IsNotNull(videoFile.VideoContents, $"{nameof(videoFile)}.{nameof(videoFile.VideoContents)}");

            // Choose the first video stream available.
            var videoContent = videoFile.VideoContents.FirstOrDefault();
            ChkExpect.IsNotNull(videoContent, "vfc");
            ChkExpect.IsNotNull(videoContent.Width,  $"vfc.{nameof(videoContent.Width)}");
            ChkExpect.IsNotNull(videoContent.Height, $"vfc.{nameof(videoContent.Height)}");

            // The first thumbnail sits FirstThumbnailPaddingTime past the stream start.
            TimeSpan firstFramePts = videoContent.RelativeStart + Constants.FirstThumbnailPaddingTime;

            // If the first frame pts is after the end of the video stream, we
            // should attempt to grab the middle frame.
            if (firstFramePts > videoContent.RelativeEnd)
            {
                // For a stream shorter than the padding, the midpoint is used so the first
                // thumbnail stays inside the stream.
                firstFramePts = TimeSpan.FromTicks((videoContent.RelativeStart.Ticks + videoContent.RelativeEnd.Ticks) / 2);
            }

            // Periodic slots are counted from zero, not from the stream start, so they fall on
            // whole multiples of the interval.
            var thumbnailList = Periodic(ptsInterval, TimeSpan.Zero, videoContent.RelativeEnd, firstFramePts, filenamePrefix, filenameSuffix);

            // The output size is limited to a maximum area of 307200 pixels.
            Size size = new Size(videoContent.Width.Value, videoContent.Height.Value)
                            .EnforceMaximumArea(307200);

            // Create the thumbnails.
            thumbnailer.CreateThumbnails(cancellationToken, progress, videoFile.Location, imageEncoderProperties, size, resizeMode, thumbnailList);

            // If the last thumbnail was not created successfully, remove it from the collection
            if (thumbnailList.Count > 0 && !File.Exists(thumbnailList[thumbnailList.Count - 1].ImageFile))
            {
                thumbnailList.RemoveAt(thumbnailList.Count - 1);
            }
            return thumbnailList;
        }

        /// <summary>
        /// Calculates the times and file names of periodic thumbnails.
        /// </summary>
        internal static List<Thumbnail> Periodic(TimeSpan ptsInterval,
                                               TimeSpan ptsBegin,
                                               TimeSpan ptsEnd,
                                               TimeSpan ptsFirstThumbnail,
                                               string filenamePrefix,
                                               string filenameSuffix)
        {
            ChkArg.IsTrue(ptsBegin <= ptsEnd, $"The beginning of the periodic sampling range is after its end.");
            ChkArg.IsTrue(ptsInterval > TimeSpan.Zero, $"The sampling interval must be a positive value.");
            // The first thumbnail must be strictly before the end, which also guarantees at least
            // one entry.
            ChkArg.IsTrue(ptsFirstThumbnail < ptsEnd, $"The first thumbnail must be before the end of the periodic sampling range.");
            filenamePrefix = filenamePrefix ?? "";
            filenameSuffix = filenameSuffix ?? "";

            TimeSpan ptsPeriodicBegin = ptsBegin;

            // If the first thumbnail pts is at or after the beginning of the periodic sampling range,
            // set the sampling range to start at the next interval boundary after it.
            if (ptsPeriodicBegin <= ptsFirstThumbnail)
            {
                ptsPeriodicBegin = TimeSpan.FromTicks(((ptsFirstThumbnail.Ticks - ptsBegin.Ticks) / (ptsInterval.Ticks) + 1) * (ptsInterval.Ticks) + ptsBegin.Ticks);
            }

            // We always grab the thumbnails on these boundaries. This way a regeneration after
            // the fact allows us to perfectly redo the thumbnails.
            // Estimate the size of the thumbnail list and seed with added space for the first
            // thumbnail (that may not be periodic).
            var thumbnails = new List<Thumbnail>(Math.Max(8, 2 + (int)((ptsEnd.Ticks - ptsPeriodicBegin.Ticks) / (ptsInterval.Ticks))));

            // Index 0 is always the first thumbnail; periodic ones are numbered from 1, so with
            // the example above they are 1 to 6 at 10s to 60s.
            thumbnails.Add(new Thumbnail($"{filenamePrefix}0{filenameSuffix}", ptsFirstThumbnail));

            TimeSpan pts = ptsPeriodicBegin;
            int idx = 1;
            // The end is inclusive, so a boundary equal to ptsEnd still gets a thumbnail.
            for (; pts <= ptsEnd; pts += ptsInterval)
            {
                thumbnails.Add(new Thumbnail($"{filenamePrefix}{idx}{filenameSuffix}", pts));
                idx++;
            }
            return thumbnails;
        }
    }
}
