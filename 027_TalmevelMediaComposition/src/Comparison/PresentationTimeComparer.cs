using System.Collections.Generic;
using Talmevel.Media.Composition.Analysis;
using Talmevel.Media.Composition.Data.V1;

namespace Talmevel.Media.Composition.Comparison
{
    /// <summary>
    /// Orders clips (alone or with their layer) by when they begin on the timeline, ascending; a clip without a time
    /// projection sorts first.
    /// </summary>
    public class PresentationTimeComparer : IComparer<Clip>, IComparer<ClipWithLayer>
    {
        public static readonly PresentationTimeComparer Instance = new PresentationTimeComparer();

        public int Compare(Clip x, Clip y)
        {
            long? xBegin = x?.TimeProjection?.Destination?.Begin;
            long? yBegin = y?.TimeProjection?.Destination?.Begin;
            if (xBegin == null || yBegin == null)
            {
                return (xBegin != null).CompareTo(yBegin != null);
            }
            return xBegin.Value.CompareTo(yBegin.Value);
        }

        public int Compare(ClipWithLayer x, ClipWithLayer y)
        {
            return Compare(x?.Clip, y?.Clip);
        }
    }
}
