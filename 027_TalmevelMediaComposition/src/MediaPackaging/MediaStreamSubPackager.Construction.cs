using Talmevel.Common;
using Talmevel.Log.Operation;
using Talmevel.Media.Thumbnailing;
using Talmevel.Server.Services;
using Talmevel.Shared.Media.ProgressTracking;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;
using Talmevel.Storage.ContentStore.Common;
using Talmevel.Storage.Scratch;
using System.Collections.Generic;

namespace Talmevel.Media.Composition.MediaPackaging
{
    public partial class MediaStreamSubPackager
    {
        /// <summary>
        /// A packager for one stream of the task: its files are read from sourceFolder (in sourceScratch), the
        /// audio-only file a stream may be turned into goes to outputFolder, and the edit stream and thumbnails are
        /// written to outputScratch. The component factory (given by the program that runs the packager) makes the
        /// edit stream subtask and names the sanitizers to run before and after detection.
        /// </summary>
        public MediaStreamSubPackager(IProgressNodeBuilder progressNodeBuilder, IMediaPackagerComponentFactory componentFactory,
            MediaPackagerTask mediaPackagerTask, MediaStream mediaStream, string sourceFolder, string outputFolder,
            ScratchSpace sourceScratch, ScratchSpace outputScratch, ContentStoreArgumentsWithoutPassword contentStoreArgs,
            IMediaEngine mediaEngine, IOperationLogClient operationLogger, PanrRemuxTaskRegistry panrRemuxTaskRegistry,
            ActivityLog activityLog, Thumbnailer fallbackThumbnailer)
        {
            ChkArg.IsNotNull(componentFactory, nameof(componentFactory));
            ChkArg.IsNotNull(mediaPackagerTask, nameof(mediaPackagerTask));
            ChkArg.IsNotNull(mediaStream, nameof(mediaStream));
            ChkArg.IsNotNull(mediaEngine, nameof(mediaEngine));
            ChkArg.IsNotNull(operationLogger, nameof(operationLogger));

            this.ProgressNode = progressNodeBuilder?.CreateNode() ?? new ProgressNode(1);
            this.componentFactory = componentFactory;
            this.MediaPackagerTask = mediaPackagerTask;
            this.MediaStream = mediaStream;
            this.SourceFolder = sourceFolder;
            this.OutputFolder = outputFolder;
            this.SourceScratch = sourceScratch;
            this.OutputScratch = outputScratch;
            this.ContentStoreArgs = contentStoreArgs;
            this.mediaEngine = mediaEngine;
            this.operationLogger = operationLogger;
            this.panrRemuxTaskRegistry = panrRemuxTaskRegistry;
            this.ActivityLog = activityLog;
            this.FallbackThumbnailer = fallbackThumbnailer;
            this.PublishableDataFiles = new List<string>();
        }
    }
}
