/*
 * Holds a shared read-only log category name for media code.
 */
using Talmevel.Log.Application;

namespace Talmevel.Media.Logging
{
    public static class Constants
    {
        public static readonly string PanLogCategory = "pan";
    }
}
