/*
 * Configures the generic header-plus-payload JSON serializer for lists of OCROutput so that only
 * four named properties of each item are written and read.
 */
using Talmevel.Data.Core.Models;
using System.Collections.Generic;

namespace Talmevel.Data.Core.Helpers
{
    public class OCROutputCustomSerializer : ContentStoreEventSerializer<List<OCROutput>>
    {
        private static readonly IEnumerable<string> SERIALIZED_FIELDS = new[]
        {
            nameof(OCROutput.StreamRelativeSeconds),
            nameof(OCROutput.Data),
            nameof(OCROutput.PublicId),
            nameof(OCROutput.IsContextReady)
        };

        public OCROutputCustomSerializer() 
            : base(new[] {(type: typeof(OCROutput), fields: SERIALIZED_FIELDS)})
        {
        }
    }
}
