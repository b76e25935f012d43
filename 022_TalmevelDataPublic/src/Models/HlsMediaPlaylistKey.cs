using System;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Key representing an HLS media playlist file.
    /// </summary>
    public sealed class HlsMediaPlaylistKey
    {
        /// <summary>
        /// These are relative store paths: broadcast id, then bitrate. index2.m3u8 is the playlist
        /// variant that skips the first segment.
        /// </summary>
        private const string streamIndexDirectoryFormat = @"_hlsbc/{0}/{1}";
        private const string streamIndexPathFormat = @"_hlsbc/{0}/{1}/index.m3u8";
        private const string streamIndex2PathFormat = @"_hlsbc/{0}/{1}/index2.m3u8";

        /// <summary>
        /// Factory method to make key for the given parameters.
        /// </summary>
        /// <param name="broadcastId">ID of the content to fetch.</param>
        /// <param name="streamBitrate">The stream bitrate.</param>
        /// <param name="skipFirstSegment">Whether or not to produce index2.m3u8 playlists</param>
        public static HlsMediaPlaylistKey MakeHlsKey(Guid broadcastId, int streamBitrate, bool skipFirstSegment)
        {
            // The skip flag selects the file name. For example, a bitrate of 800 with skipping
            // gives "_hlsbc/{broadcastId}/800/index2.m3u8".
            return new HlsMediaPlaylistKey(broadcastId, streamBitrate, skipFirstSegment, skipFirstSegment ? GetStreamIndex2Path(broadcastId, streamBitrate) : HlsMediaPlaylistKey.GetStreamIndexPath(broadcastId, streamBitrate));
        }

        /// <summary>
        /// Factory method to make key for the given parameters.
        /// </summary>
        /// <param name="streamId">ID of the content to fetch.</param>
        /// <param name="bitrateOffset">Offset from lowest mp4 bitrate, to select this produce</param>
        public static HlsMediaPlaylistKey MakeRTMPKey(Guid streamId, int bitrateOffset)
        {
            // RTMP keys never skip the first segment, and bitrateOffset is stored in
            // StreamBitrate.
            return new HlsMediaPlaylistKey(streamId, bitrateOffset, false, GetRtmpPath(streamId, bitrateOffset));
        }


        /// <summary>
        /// Obtain path in HLS store for this stream ID's index file.
        /// </summary>
        public static string GetStreamIndexPath(Guid broadcastId, int streamId)
        {
            return string.Format(streamIndexPathFormat, broadcastId, streamId);
        }
        
        /// <summary>
        /// Obtain path in HLS store for this stream ID's under cut index file.
        /// </summary>
        public static string GetStreamIndex2Path(Guid broadcastId, int streamId)
        {
            return string.Format(streamIndex2PathFormat, broadcastId, streamId);
        }

        /// <summary>
        /// Obtain path in hotswap store for this stream's media playlist
        /// </summary>
        public static string GetRtmpPath(Guid streamId, int bitrateOffset)
        {
            // For example, offset 2 gives "_rtmp/{streamId}/2/index.m3u8".
            return string.Format("{0}/{1}/{2}/index.m3u8", "_rtmp", streamId, bitrateOffset);
        }



        /// <summary>
        /// Constructor for HLS MediaPlaylistKey
        /// </summary>
        private HlsMediaPlaylistKey(Guid broadcastId, int streamBitrate, bool skipFirstSegment, string ContentStorePath)
        {
            this.BroadcastId = broadcastId;
            this.StreamBitrate = streamBitrate;
            this.SkipFirstSegment = skipFirstSegment;
            this.ContentStorePath = ContentStorePath;
        }

        /// <summary>
        /// ID of the content
        /// </summary>
        /// <value>
        /// ID of the content
        /// </value>
        public Guid BroadcastId { get; }

        /// <summary>
        /// stream bitrate for cut index
        /// </summary>
        public int StreamBitrate { get; }

        /// <summary>
        /// skip segment in index.m3u8 and key off of availability of index2.m3u8't segment0. 
        /// Used with cut halves which have bleed from right border to left border
        /// </summary>
        public bool SkipFirstSegment { get; }

        /// <summary>
        /// Location where this is or would be stored
        /// </summary>
        public string ContentStorePath { get; }

        /// <summary>
        /// String representation of this IMediaPlyalistKey, probably for logging purposes.
        /// </summary>
        public override string ToString()
        {
            // The middle part is 2 for index2 keys and 1 otherwise, for example
            // "{BroadcastId}/2/800". RTMP keys also show 1 here.
            return $"{this.BroadcastId}/{(SkipFirstSegment ? 2 : 1)}/{StreamBitrate}";
        }
    }
}
