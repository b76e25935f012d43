/*
 * Abstract contract for graph wrappers. One Initialize overload hands a graph back through an
 * IGraphBuilder** argument, another takes an existing graph, and Run takes both progress trackers.
 */
namespace Talmevel.Media
{
    public abstract class CGraphWrapper
    {
        public abstract unsafe int Initialize(Talmevel.Shared.Media.ProgressSettings f_pProgressSettings, int f_fRunGraphUnclocked, IGraphBuilder** f_ppGraph);

        public abstract unsafe int Initialize(IGraphBuilder* f_pGraph, Talmevel.Shared.Media.ProgressSettings f_pProgressSettings, int f_fRunGraphUnclocked);
        public abstract unsafe int Run(CProgressTracker* f_pAudioProgressTracker, CProgressTracker* f_pVideoProgressTracker);

        public CGraphWrapper()
        {
        }
    }
}
