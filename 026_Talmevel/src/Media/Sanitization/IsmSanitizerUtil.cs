using Talmevel.Common;
using Talmevel.Common.Helpers;
using Talmevel.Shared;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;
using System;
using System.IO;

namespace Talmevel.Media.Sanitization
{
    /// <summary>
    /// Contains methods for sanitizing ISM files.
    /// </summary>
    /// <remarks>
    /// The SSF ISM transcoder that we use will always transcode files, even if we were to
    /// supply ISM inputs (in other words, ISMV=>ISMV and ISMA=>ISMA).  This requires us
    /// to treat ISM transcoding differently in that we cannot explicitly cache the outputs
    /// by filename--instead we must create media file shells from trusted ISMV/ISMA sources,
    /// create dummy MEZ transcoding requests, and let the SSF ISM transcoder output to
    /// the correct location and generate the correct metadata about the sanitized result.
    /// </remarks>
    public static class IsmSanitizerUtil
    {
        /// <summary>
        /// Key layout is "{sessionId}/transcodecache/{sanitizedFilename}", so every sanitized
        /// output of a session shares one cache prefix.
        /// </summary>
        public static string ComposeSanitizedObjectKey(Guid sessionId, string sanitizedFilename)
        {
            return $"{sessionId}/transcodecache/{sanitizedFilename}";
        }

        /// <summary>
        /// Compose original ISM file path by parsing a media file that is the result of SSF ISM transcoding.
        /// </summary>
        /// <remarks>
        /// It is important that a media file provided as input was actually produced by SSF as its <c>MediaFile.Location</c>
        /// will be the original untrusted input file which is not what we want.
        /// The file name we want to convert is one that has been sanitized by SSF.
        /// For example 2020-07-19_020541_2ac15c001.isma --> 2020-07-19_020541.isma
        /// </remarks>
        public static string ComposeOriginalFilename(MediaFile mediaFile)
        {
            // Both the object and its Location must be present before the filename can be parsed.
            ChkArg.IsNotNull(mediaFile, nameof(mediaFile));
            ChkArg.IsNotNullOrEmpty(mediaFile.Location, nameof(mediaFile.Location));
            // Only names carrying SanitizedFileTag are accepted; an untrusted upload's Location
            // would yield the wrong original name.
            ChkExpect.IsTrue(IsTranscodedMediaFile(mediaFile), $"mediaFile was not transcoded by SSF external transcoder: {mediaFile.Location}");

            string fileExtension = string.Empty;

            // ISMV/ISMA transcodes are in-place--instead of using
            // mediaFile.MediaType use mediaFile.HasAudio || mediaFile.HasVideo
            if (mediaFile.HasAudio || mediaFile.HasVideo)
            {
                // Video takes precedence, so a file with both audio and video maps back to the
                // video extension.
                if (mediaFile.HasVideo)
                {
                    fileExtension = MediaNameUtilities.IsmvExtension;
                }
                else
                {
                    fileExtension = MediaNameUtilities.IsmaExtension;
                }                
            }
            else
            {
                // Deduce extension based on expected file name
                if (mediaFile.Location.EndsWith("a", StringComparison.OrdinalIgnoreCase))
                {
                    fileExtension = MediaNameUtilities.IsmaExtension;
                }
                else if (mediaFile.Location.EndsWith("v", StringComparison.OrdinalIgnoreCase))
                {
                    fileExtension = MediaNameUtilities.IsmvExtension;
                }
                else
                {
                    // Any other ending cannot be mapped back to an original ISM name, so the call
                    // fails rather than guessing.
                    throw new InvalidOperationException($"File has no audio or video tracks detected.  Filename does not end in 'a' or 'v': {mediaFile.Location}");
                }
            }
            // The tag and its leading underscore are removed from the base name, then the deduced
            // extension is appended.
            return Path.GetFileNameWithoutExtension(mediaFile.Location).RemoveSubstring($"_{SanitizedFileTag}") + $".{fileExtension}";
        }

        /// <summary>
        /// Calculate an untrusted ISM file's sanitized file name.
        /// </summary>
        public static string ComposeSanitizedFilename(string originalFile)
        {
            // Null, empty and whitespace-only names are rejected before the extension check.
            ChkArg.IsNotNullOrWhiteSpace(originalFile, nameof(originalFile));
            MediaFileType mediaFileType = MediaFileType.unknown;
            // The audio extension is checked first; the match ignores case.
            if (IsIsmAudio(originalFile))
            {
                mediaFileType = MediaFileType.isma;
            }
            else if (IsIsmVideo(originalFile))
            {
                mediaFileType = MediaFileType.ismv;
            }
            else
            {
                throw new InvalidOperationException($"Expected the original filename extension to end in \".{MediaNameUtilities.IsmaExtension}\""
                    + $" or \".{MediaNameUtilities.IsmvExtension}\"");
            }
            // The result keeps the original base name and inserts "_" plus SanitizedFileTag before
            // the extension, so IsTranscodedMediaFile later recognises it.
            return $"{Path.GetFileNameWithoutExtension(originalFile)}_{SanitizedFileTag}.{mediaFileType}";
        }

        /// <summary>
        /// Creates an empty MediaFile used to encapsulate an untrusted or trusted .isma or .ismv file.
        /// </summary>
        /// <remarks>
        /// This empty object is passed to the SSF ISM transcoder.
        /// </remarks>
        public static MediaFile CreateMediaFileShell(string mediaFileLocation)
        {
            // The container type is chosen from the filename: only an .isma name gives IsmAudio;
            // every other name gives IsmVideo.
            MediaFile mediaFile = new MediaFile()
            {
                ContainerType = IsIsmAudio(mediaFileLocation) ? ContainerType.IsmAudio : ContainerType.IsmVideo,
                Location = mediaFileLocation,
                DetectionResult = DetectionResult.Successful
            };
            // One empty content entry stands in for the track, so HasAudio or HasVideo can report
            // it; names with neither ISM extension get no content list.
            if (IsIsmAudio(mediaFileLocation))
            {
                mediaFile.AudioContents = new System.Collections.Generic.List<AudioFileContent>();
                mediaFile.AudioContents.Add(new AudioFileContent());
            }
            else if (IsIsmVideo(mediaFileLocation))
            {
                mediaFile.VideoContents = new System.Collections.Generic.List<VideoFileContent>();
                mediaFile.VideoContents.Add(new VideoFileContent());
            }
            return mediaFile;
        }

        public static bool IsIsmAudio(string filename)
        {
            // A null filename yields false instead of throwing; the match ignores case.
            return filename?.EndsWith($".{MediaNameUtilities.IsmaExtension}", StringComparison.OrdinalIgnoreCase) == true;
        }

        public static bool IsIsmVideo(string filename)
        {
            return filename?.EndsWith($".{MediaNameUtilities.IsmvExtension}", StringComparison.OrdinalIgnoreCase) == true;
        }

        /// <summary>
        /// Determines whether a MediaFile instance was transcoded by SSF's ISM transcoder.
        /// </summary>
        public static bool IsTranscodedMediaFile(MediaFile mediaFile)
        {
            ChkArg.IsNotNull(mediaFile, nameof(mediaFile));
            ChkArg.IsNotNullOrEmpty(mediaFile.Location, nameof(mediaFile.Location));
            // The tag must end the base name, so the extension is ignored and the comparison
            // ignores case.
            return Path.GetFileNameWithoutExtension(mediaFile.Location).EndsWith(SanitizedFileTag, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Determines whether or not an original file received from an upload needs to be transcoded.
        /// </summary>
        /// <remarks>
        /// If an isma or ismv is received we do not need to transcode it, but instead we perform
        /// in-place sanitization through SSF's ISM transcoder which just validates the returned content.
        /// </remarks>
        /// <param name="sourceMediaFile">Media file that may need to be transcoded.</param>
        public static bool IsTranscodeNeeded(MediaFile sourceMediaFile)
        {
            // A null source yields false; only the IsmAudio container type returns true.
            return sourceMediaFile != null && sourceMediaFile.ContainerType == ContainerType.IsmAudio;
        }

        /// <summary>
        /// Marker inserted into sanitized ISM names; changing it stops existing sanitized files
        /// from being recognised.
        /// </summary>
        public static readonly string SanitizedFileTag = "2ac15c001";
    }
}
