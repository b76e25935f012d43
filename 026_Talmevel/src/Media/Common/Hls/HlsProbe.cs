/*
 * Contracts for measuring the bandwidth of an HLS variant playlist whose files lie in a folder,
 * returning the real bitrate with a calibration figure, and a second measurement built from
 * separate audio and video files for iPhone. PlaylistType separates append-only playlists from
 * editable ones.
 */
using System.Threading;
using Talmevel.Media.Common.Data.Composition.V1;
using Talmevel.Numerics.Int2;
using Talmevel.Shared.Media.ProgressTracking;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;

namespace Talmevel.Media.Common.Hls
{
    public interface IHlsProbe
    {
        (double realBitrate, double calibration) MeasureBandwidth(VariantPlaylist variantPlaylist, string folder, double minDuration, CancellationToken cancellationToken);

        double MeasureBandwidthForIPhone(
            CancellationToken cancellationToken,
            float segmentDurationRequested,
            MediaFile audioFile,
            MediaFile videoFile,
            IProgressNodeBuilder progressNode);
    }

    public enum PlaylistType
    {
        Event = 0, // only allowing appending segments
        Vod = 1 // allowing segments to be inserted/changed/removed
    }
}
