/*
 * Configures the base serializer for a list of Caption objects with a table of type-to-member-name
 * pairs covering Caption and its nested confidence types.
 */
using Talmevel.Data.Core.Models;
using Talmevel.Data.Public.Models;
using Caption = Talmevel.Data.Core.Models.Caption;
using System.Collections.Generic;

namespace Talmevel.Data.Core.Helpers
{
    public class CaptionCustomSerializer : ContentStoreEventSerializer<List<Caption>>
    {
        private static readonly IEnumerable<string> SERIALIZED_FIELDS = new List<string>
        {
            nameof(Caption.StreamRelativeSeconds),
            nameof(Caption.Data),
            nameof(Caption.UserId),
            nameof(Caption.PublicId),
            nameof(Caption.CreationTime),
            nameof(Caption.Confidence),
            nameof(Caption.Duration)
        };

        /// <summary>
        /// Nested types need their own entries: CaptionConfidence writes only Spans, and each span
        /// writes Start, End and Confidence. A member left out here is not in the table passed to
        /// the base constructor.
        /// </summary>
        private static readonly IEnumerable<(System.Type, IEnumerable<string>)> serializationHeaders = new List<(System.Type, IEnumerable<string>)
        > {
            (typeof(Caption), SERIALIZED_FIELDS),
            (typeof(CaptionConfidence), new string[] { nameof(CaptionConfidence.Spans) }),
            (typeof(CaptionConfidenceSpan), new string[] { nameof(CaptionConfidenceSpan.Start), nameof(CaptionConfidenceSpan.End), nameof(CaptionConfidenceSpan.Confidence) })
        };

        public CaptionCustomSerializer() : base(serializationHeaders)
        {
        }
    }
}
