/*
 * Declares a delegate type that takes an EncodeProgress and returns nothing.
 */
using Talmevel.Shared.Media;

namespace Talmevel.Shared.Media
{
    public delegate void ProgressCallback(EncodeProgress progress);
}
