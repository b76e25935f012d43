using Talmevel.Common;
using Talmevel.Media.Composition.Comparison;
using Talmevel.Media.Composition.Data.V1;
using System.Collections.Generic;

namespace Talmevel.Media.Composition.Analysis
{
    /// <summary>
    /// A class for holding a clip along with its enclosing layer
    /// </summary>
    public class ClipWithLayer
    {
        /// <summary>
        /// Instantiate a layer and clip with enclosing layer
        /// </summary>
        /// <param name="clip">The clip</param>
        /// <param name="layer">The layer</param>
        public ClipWithLayer(Clip clip, Layer layer)
        {
            this.Clip = clip;
            this.Layer = layer;
        }

        /// <summary>
        /// For safety, make sure all left-behind clips have a layer and  
        /// that any layer-less clips are excluded.
        /// </summary>
        /// <param name="layers">the layers to get the clips from</param>
        /// <param name="omitNonVisualClips">true if non visaul clips should be omitted</param>
        /// <param name="sortByTime">true if clips should be sorted by time</param>
        /// <returns>a list of clips with layers</returns>
        public static List<ClipWithLayer> GetClipsWithLayers(IEnumerable<Layer> layers,
                                                             bool omitNonVisualClips,
                                                             bool sortByTime)
        {
            // prepare list of clips for rerendering
            List<ClipWithLayer> clipLayerList = new List<ClipWithLayer>();

            ChkArg.IsNotNull(layers, nameof(layers));

            // initialize a list of all clips that may possibly be rendered:
            foreach (Layer layer in layers)
            {
                if (layer.Clips != null)
                {
                    foreach (Clip clip in layer.Clips)
                    {
                        // Only images and clips with video count as visual; audio-only clips are
                        // skipped when omitting.
                        if (!omitNonVisualClips || clip.IsImage || clip.HasVideo)
                        {
                            ClipWithLayer clipLayer = new ClipWithLayer(clip, layer);
                            clipLayerList.Add(clipLayer);
                        }
                    }
                }
            }

            // if desired, sort the clips & layers list e.g. for video composition
            if (sortByTime)
            {
                // List.Sort is not stable, so clips with equal presentation time may come out in
                // any order.
                clipLayerList.Sort(PresentationTimeComparer.Instance);
            }

            return clipLayerList;
        }

        /// <summary>
        /// The clip
        /// </summary>
        public Clip Clip;

        /// <summary>
        /// The enclosing layer
        /// </summary>
        public Layer Layer;
    }
}
