/*
 * Empty base type for the per-method parameter classes, so AutomaticSyncRequest.Params can hold
 * any of them.
 */
namespace Talmevel.Transcription.Common.Models
{
    internal class AutomaticSyncParams
    {
    }
}
