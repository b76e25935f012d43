/*
 * HLS renderer that holds a native sink filter, a native callback forwarder and the managed
 * callback behind it, together with a segment duration, audio and video flags and the input frame
 * rate.
 */
using System.Runtime.ExceptionServices;
using Talmevel.Media.Common.Encoding;
using Talmevel.Shared.Logging;

namespace Talmevel.Media
{
    public partial class CHLSRenderer : CRenderer
    {
        unsafe IBaseFilter* m_pHLSSink;
        unsafe IHLSSinkCallbackSink* m_pCallbackForwarder;
        IHLSSinkCallbackManaged m_pCallbackManaged;

        long m_rtSegmentDuration;

        bool m_fVideo;
        bool m_fAudio;
        bool m_fVideoRendered;
        bool m_fAudioRendered;
        bool m_fRecorderBroadcast;
        double m_dInputFramerate;

        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool f_fDisposing)
        {
            if (f_fDisposing)
            {
                // ReleaseResources runs first, and the finally block makes the CRenderer disposal
                // run even if that release throws.
                try
                {
                    ReleaseResources();
                }
                finally { base.Dispose(true); }
            }
            else
            {
                base.Dispose(false);
            }
        }
    }
}
