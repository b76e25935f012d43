using System;

namespace Talmevel.Shared.Media
{
    /// <summary>
    /// Callback function for progress updates
    /// </summary>
    /// <param name="progress">Progress of the process</param>
    public delegate void ProgressCallback(EncodeProgress progress);
}
