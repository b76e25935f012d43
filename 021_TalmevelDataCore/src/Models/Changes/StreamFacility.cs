/*
 * Contracts for stream changes: creation takes an upload id, deletion a stream id.
 */
using System;

namespace Talmevel.Data.Core.Models.Changes
{
    #region data change interfaces
    public interface IStreamCreate
    {
        Guid UploadId { get; set; }
    }

    public interface IStreamDelete
    {
        Guid StreamId { get; set; }
    }
    #endregion
}
