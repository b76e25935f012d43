/*
 * Factory that builds the media packager subtask for editing one media stream. It passes in
 * progress tracking, the packager task, output and source scratch spaces, the media engine, an
 * operation logger and the remux task registry. It also exposes lists of sanitizer types named for
 * before and after detection.
 */
using System.Collections.Generic;
using Talmevel.Log.Operation;
using Talmevel.Server.Services;
using Talmevel.Shared.Media.ProgressTracking;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;
using Talmevel.Storage.Scratch;


namespace Talmevel.Media.Composition.MediaPackaging
{
    public interface IMediaPackagerComponentFactory
    {
        IMediaPackagerSubtask CreateEditStreamSubtask(IProgressNodeBuilder progressNodeBuilder, MediaPackagerTask mediaPackagerTask, MediaStream mediaStream, ScratchSpace outputScratch, ScratchSpace sourceScratch, IMediaEngine mediaEngine, IOperationLogClient operationLogger, PanrRemuxTaskRegistry panrRemuxTaskRegistry);

        List<SanitizerType> PreDetectionSanitizers { get; }

        List<SanitizerType> PostDetectionSanitizers { get; }
    }
}
