/*
 * Maps a file name to its sanitized form and back, and tells whether a name is a sanitized one.
 * Transcoders expose it through StorageBehavior.
 */
using Talmevel.Backend.ExternalTranscoder;
using Talmevel.Media.Error;
using Talmevel.Media.Logging;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;
using Talmevel.Storage.Scratch;

namespace Talmevel.Media.Common.Sanitization
{
    public interface ISanitizerStorageBehavior
    {
        bool IsSanitizedFile(string file);
        string SanitizedFileFromOriginal(string originalFile);
        string SanitizedFileToOriginal(string sanitizedFile);
    }
}
