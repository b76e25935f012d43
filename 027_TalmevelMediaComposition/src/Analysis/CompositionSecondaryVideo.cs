using System.Collections.Generic;
using Talmevel.Numerics.Long1;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;

namespace Talmevel.Media.Composition.Analysis
{
    /// <summary>
    /// Groups one secondary video stream with its media files and the time ranges it covers.
    /// </summary>
    public class CompositionSecondaryVideo
    {
        public List<MediaFile> MediaFiles;
        public SecondaryVideoStream SecondaryVideoStream;
        /// <summary>
        /// Range comes from Talmevel.Numerics.Long1, so bounds are long values.
        /// </summary>
        public List<Range> Ranges;
    }
}
