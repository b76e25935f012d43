/*
 * Asks for signed URLs for an upload. The wanted chunk indexes travel as one comma-separated
 * string that the two helpers write and read.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Talmevel.Data.Public.Models.UploadAPI
{
    public class SignedUrlsRequest : UploadAPIRequest
    {
        public Guid FileID { get; set; }

        public string UploadID { get; set; }

        public string ChunkIndexes { get; set; }

        public DateTime? ClientTime { get; set; }

        /// <summary>
        /// Entries are trimmed, and ones that are not integers are skipped. Duplicates collapse, so
        /// " 3, x,3,5" gives {3, 5}, and a null or blank string gives an empty set.
        /// </summary>
        public IEnumerable<int> GetChunkIndexes()
        {
            var result = new HashSet<int>();
            if (!string.IsNullOrWhiteSpace(ChunkIndexes))
            {
                foreach (var part in ChunkIndexes.Split(','))
                {
                    if (int.TryParse(part.Trim(), out var indexInt))
                    {
                        result.Add(indexInt);
                    }
                }
            }

            return result;
        }

        public void SetChunkIndexes(IEnumerable<uint> chunkIndexes)
        {
            // Writes [1, 2, 3] as "1,2,3", and an empty list gives an empty string.
            ChunkIndexes = string.Join(",", chunkIndexes);
        }
    }
}
