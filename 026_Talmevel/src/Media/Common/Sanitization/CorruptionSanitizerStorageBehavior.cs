using Talmevel.Common;
using Talmevel.Common.Utilities;
using Talmevel.Media.Sanitization;
using System;
using System.IO;

namespace Talmevel.Media.Common.Sanitization
{
    public class CorruptionSanitizerStorageBehavior : ISanitizerStorageBehavior
    {
        /// <summary>
        /// Lazy creates the single instance on first use in a thread-safe way.
        /// </summary>
        private static readonly Lazy<CorruptionSanitizerStorageBehavior> instance =
            new Lazy<CorruptionSanitizerStorageBehavior>(() => new CorruptionSanitizerStorageBehavior());

        public static CorruptionSanitizerStorageBehavior Instance
        {
            get
            {
                return instance.Value;
            }
        }

        /// <summary>
        /// Each suffix is the tag plus a fixed container extension, appended after the full
        /// original name including its extension.
        /// </summary>
        private static readonly string sanitizedAudioSuffix = $"_{CorruptionSanitizerUtil.SanitizedFileTag}.m4a";
        private static readonly string sanitizedVideoSuffix = $"_{CorruptionSanitizerUtil.SanitizedFileTag}.m4v";
        private static readonly string sanitizedAvSuffix = $"_{CorruptionSanitizerUtil.SanitizedFileTag}.mp4";

        /// <summary>
        /// Given a file path, this method will return whether or not it is a sanitized file.
        /// </summary>
        public bool IsSanitizedFile(string file)
        {
            ChkArg.IsNotNull(file, nameof(file));
            // The match is case-sensitive; the audio, video and combined suffixes are tested.
            return file.EndsWith(sanitizedAudioSuffix) || file.EndsWith(sanitizedVideoSuffix) || file.EndsWith(sanitizedAvSuffix);
        }

        /// <summary>
        /// Takes in a path and gets the "original" by removing the sanitation tag (produced by CorruptionSanitizer behavior)
        /// from the end of the filename.
        /// </summary>
        public string SanitizedFileToOriginal(string sanitizedFile)
        {
            ChkArg.IsNotNull(sanitizedFile, nameof(sanitizedFile));

            string originalFile = null;
            // Removing the suffix length restores the name exactly, e.g. "x.m4a" plus the audio
            // suffix returns "x.m4a".
            if (sanitizedFile.EndsWith(sanitizedAudioSuffix))
            {
                originalFile = StringUtil.RemoveFinal(sanitizedFile, sanitizedAudioSuffix.Length);
            }
            else if (sanitizedFile.EndsWith(sanitizedVideoSuffix))
            {
                originalFile = StringUtil.RemoveFinal(sanitizedFile, sanitizedVideoSuffix.Length);
            }
            else if (sanitizedFile.EndsWith(sanitizedAvSuffix))
            {
                originalFile = StringUtil.RemoveFinal(sanitizedFile, sanitizedAvSuffix.Length);
            }
            else
            {
                // Names without one of the three suffixes are rejected rather than returned
                // unchanged.
                throw new InvalidDataException("File name had invalid ending:  " + sanitizedFile);
            }
            return originalFile;
        }

        /// <summary>
        /// Takes in a path and gets the "sanitized" variant by adding the sanitation tag to the end
        /// of the filename based on its extension.
        /// </summary>
        public string SanitizedFileFromOriginal(string originalFile)
        {
            ChkArg.IsNotNull(originalFile, nameof(originalFile));

            string sanitizedFile = null;
            // Extensions match case-sensitively, so ".M4A" is rejected.
            if (originalFile.EndsWith(".panra") || originalFile.EndsWith(".m4a"))
            {
                sanitizedFile = originalFile + sanitizedAudioSuffix;
            }
            else if (originalFile.EndsWith(".panrv") || originalFile.EndsWith(".m4v"))
            {
                sanitizedFile = originalFile + sanitizedVideoSuffix;
            }
            else if (originalFile.EndsWith(".wmv") || originalFile.EndsWith(".mp4"))
            {
                // Files with both tracks get the .mp4 suffix.
                sanitizedFile = originalFile + sanitizedAvSuffix;
            }
            else
            {
                throw new InvalidDataException("File had invalid extension:  " + originalFile);
            }
            return sanitizedFile;
        }
    }
}
