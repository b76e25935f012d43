/*
 * Plain mutable holder for an HLS stream's audio and video bitrates, frame size, and H.264 profile
 * and level.
 */
namespace Talmevel.Recorder.HLSBroadcast
{
    public class HLSStreamInfo
    {
        public int AudioBitrate;
        public int VideoBitrate;
        public int VideoWidth;
        public int VideoHeight;
        public byte H264Profile;
        public byte H264Level;
    }
}
