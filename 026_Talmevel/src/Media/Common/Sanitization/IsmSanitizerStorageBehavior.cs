using System;
using System.IO;
using Talmevel.Common;
using Talmevel.Common.Utilities;
using Talmevel.Media.Sanitization;

namespace Talmevel.Media.Common.Sanitization
{
    /// <summary>
    /// Implementation for ISM files
    /// </summary>
    public class IsmSanitizerStorageBehavior : ISanitizerStorageBehavior
    {
        /// <summary>
        /// Shared instance.
        /// </summary>
        public static IsmSanitizerStorageBehavior Instance
        {
            get { return instance.Value; }
        }

        private static readonly Lazy<IsmSanitizerStorageBehavior> instance =
            new Lazy<IsmSanitizerStorageBehavior>(() => new IsmSanitizerStorageBehavior());

        /// <summary>
        /// Suffix that will be appended to a sanitized file after we move it to content store
        /// </summary>
        private static readonly string sanitizedAudioSuffix = "_" + IsmSanitizerUtil.SanitizedFileTag + ".m4a";
        /// <summary>
        /// Both suffixes end in a four-character extension, so removing the whole suffix and
        /// appending ".isma" or ".ismv" turns the name back into the original.
        /// </summary>
        private static readonly string sanitizedVideoSuffix = "_" + IsmSanitizerUtil.SanitizedFileTag + ".m4v";

        /// <summary>
        /// Returns if a file is a sanitized file
        /// </summary>
        public bool IsSanitizedFile(string file)
        {
            ChkArg.IsNotNull(file, nameof(file));

            // The test is case-sensitive and ordinal to the current culture's rules, so a name
            // that differs only in letter case is not treated as sanitized.
            return file.EndsWith(sanitizedAudioSuffix) || file.EndsWith(sanitizedVideoSuffix);
        }

        /// <summary>
        /// Converts a sanitized file name to the original name
        /// </summary>
        public string SanitizedFileToOriginal(string sanitizedFile)
        {
            ChkArg.IsNotNull(sanitizedFile, nameof(sanitizedFile));

            string to = null;
            if (sanitizedFile.EndsWith(sanitizedAudioSuffix))
            {
                // Audio is mapped back to ".isma" and video to ".ismv", which mirrors
                // SanitizedFileFromOriginal so that a round trip returns the same name.
                to = StringUtil.RemoveFinal(sanitizedFile, sanitizedAudioSuffix.Length) + ".isma";
            }
            else if (sanitizedFile.EndsWith(sanitizedVideoSuffix))
            {
                to = StringUtil.RemoveFinal(sanitizedFile, sanitizedVideoSuffix.Length) + ".ismv";
            }
            else
            {
                throw new InvalidDataException("File name had invalid ending:  " + sanitizedFile);
            }

            return to;
        }

        /// <summary>
        /// Converts an original file name to the sanitized name
        /// </summary>
        public string SanitizedFileFromOriginal(string originalFile)
        {
            ChkArg.IsNotNull(originalFile, nameof(originalFile));

            // This value is always overwritten or the method throws, so the result keeps the full
            // path of the input and not only the bare file name.
            string to = Path.GetFileNameWithoutExtension(originalFile);
            if (originalFile.EndsWith(".isma"))
            {
                // The 5 is the length of ".isma" and ".ismv"; both extensions need to stay five
                // characters long for this to work.
                to = StringUtil.RemoveFinal(originalFile, 5) + sanitizedAudioSuffix;
            }
            else if (originalFile.EndsWith(".ismv"))
            {
                to = StringUtil.RemoveFinal(originalFile, 5) + sanitizedVideoSuffix;
            }
            else
            {
                throw new InvalidDataException("File had invalid extension:  " + originalFile);
            }

            return to;
        }
    }
}
