/*
 * One packager step with Init and Run, where Run returns a subtask, plus the web and data files it
 * publishes.
 */
using System.Collections.Generic;

namespace Talmevel.Media.Composition.MediaPackaging
{
    public interface IMediaPackagerSubtask
    {
        void Init();

        IMediaPackagerSubtask Run();

        IReadOnlyList<string> PublishableWebFiles { get; }

        IReadOnlyList<string> PublishableDataFiles { get; }
    }
}
