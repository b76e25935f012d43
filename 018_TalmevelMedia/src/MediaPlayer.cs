using System.Security.Cryptography;

using Talmevel.Common;

namespace Talmevel.Media
{
    /// <summary>
    /// V/U meter callback delegate
    /// </summary>
    /// <param name="channelsCount">Number of channels in source</param>
    /// <param name="combinedSample">Normalized sample value over all channels</param>
    /// <param name="channel1Sample">Normalized sample value for first channel</param>
    /// <param name="channel2Sample">Normalized sample value for second channel if it exists</param>
    public delegate void VUCallbackDelegate(uint channelsCount, byte combinedSample, byte channel1Sample, byte channel2Sample);
}
