/*
 * Callback that receives an activity action and a message to record.
 */
using Talmevel.Data.Core.Models;

namespace Talmevel.Media.Composition.MediaPackaging
{
    public delegate void ActivityLog(ActivityAction action, string message);
}
