/*
 * Declares unsafe callbacks that describe a track and post a media fragment, each given a stream
 * type, bitrate and raw data buffer, plus a class bundling the two. The device passes them on when
 * it sets up a smooth-streaming sink, adding its own pixel aspect ratio.
 */
using System;
using System.Collections.Generic;

namespace Talmevel.Media
{
    public unsafe delegate void DescribeTrackDelegate(int streamType, Int64 bitrate, void *data, Int64 dataSize, void* waveformatex);
    public unsafe delegate void PostFragmentDelegate(int streamType, Int64 bitrate, void *data, Int64 dataSize, Int64 fragmentStart, Int64 fragmentDuration);

    public class SSFCallbacks
    {
        public DescribeTrackDelegate DescribeTrack;
        public PostFragmentDelegate PostFragment;
    };

    public class CHDVDevice : CRecordableDevice
    {
        /// <summary>
        /// Starts at -1 and is sent as the aspect ratio argument by AddSmoothStreamingSink below.
        /// </summary>
        private double m_dPixelAspectRatio = -1;

        public override void AddSmoothStreamingSink(string strFilePrefix, out int lAudioBPS, List<int> lstVideoBPS, List<int> lstMaxPixels, double dTargetFPS, out List<string> lstOutputFiles, SSFCallbacks ssfCallbacks, bool fUseH264Aac)
        {
            // Calls the wider overload, inserting m_dPixelAspectRatio between dTargetFPS and
            // lstOutputFiles; the out values come straight from that call.
            AddSmoothStreamingSink(strFilePrefix, out lAudioBPS, lstVideoBPS, lstMaxPixels, dTargetFPS, m_dPixelAspectRatio, out lstOutputFiles, ssfCallbacks, fUseH264Aac);
        }
    }
}
