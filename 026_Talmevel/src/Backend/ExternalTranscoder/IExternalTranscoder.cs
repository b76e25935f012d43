/*
 * Contracts for a transcoder that decides whether a source media file needs converting, converts
 * it inside a scratch space while logging to an operation log, and maps file names through its
 * storage behavior. A second contract recognizes transcoded files and rebuilds their original
 * filename.
 */
using Talmevel.Backend.ServiceTaskWorker;
using Talmevel.Log.Operation;
using Talmevel.Media.Common.Sanitization;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;
using Talmevel.Storage.Scratch;

namespace Talmevel.Backend.ExternalTranscoder
{
    public interface IExternalTranscoder
    {
        ISanitizerStorageBehavior StorageBehavior { get; }

        bool IsTranscodeNeeded(MediaFile sourceMediaFile);

        OperationResult PerformTranscode(
            IOperationLogClient operationLogger,
            ScratchSpace scratchSpace,
            MediaFile sourceMediaFile,
            out MediaFile transcodedFile);

        MediaFile CreateMediaFileShell(string mediaFileLocation);
    }

    public interface IExternalTranscoderCanonicalSource
    {
        bool IsTranscodedMediaFile(MediaFile mediaFile);

        string ComposeOriginalFilename(MediaFile mediaFile);
    }
}
