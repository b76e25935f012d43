/*
 * Reports success or failure for the session named by SessionID.
 */
using System;

namespace Talmevel.Data.Public.Models.UploadAPI
{
    public class SetStatusRequest : UploadAPIRequest
    {
        public Guid SessionID { get; set; }
        public bool Success { get; set; }
    }
}
