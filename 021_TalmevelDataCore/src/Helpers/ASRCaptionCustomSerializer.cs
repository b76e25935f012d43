/*
 * Declares which members get serialized when a list of ASRCaption objects is stored as a content
 * store event. It does this by handing the base serializer a table that pairs each type in the
 * object graph with its member names. ASRCaption, CaptionConfidence and CaptionConfidenceSpan each
 * get an entry.
 */
using Talmevel.Data.Core.Models;
using Talmevel.Data.Public.Models;
using System.Collections.Generic;

namespace Talmevel.Data.Core.Helpers
{
    public class ASRCaptionCustomSerializer : ContentStoreEventSerializer<List<ASRCaption>>
    {
        /// <summary>
        /// Four members of ASRCaption are listed; unlike the Caption list, the user id, creation
        /// time and duration are not among them.
        /// </summary>
        private static readonly IEnumerable<string> SERIALIZED_FIELDS = new List<string>
        {
            nameof(ASRCaption.StreamRelativeSeconds),
            nameof(ASRCaption.Data),
            nameof(ASRCaption.PublicId),
            nameof(ASRCaption.Confidence)
        };

        private static readonly ContentStoreEventSerializer<List<ASRCaption>> SERIALIZER = new ContentStoreEventSerializer<List<ASRCaption>>(new (System.Type, IEnumerable<string>)[] { (typeof(ASRCaption), SERIALIZED_FIELDS) });

        private static readonly IEnumerable<(System.Type, IEnumerable<string>)> serializationHeaders = new List<(System.Type, IEnumerable<string>)
        > {
            (typeof(ASRCaption), SERIALIZED_FIELDS),
            (typeof(CaptionConfidence), new string[] { nameof(CaptionConfidence.Spans) }),
            (typeof(CaptionConfidenceSpan), new string[] { nameof(CaptionConfidenceSpan.Start), nameof(CaptionConfidenceSpan.End), nameof(CaptionConfidenceSpan.Confidence) }),
        };

        public ASRCaptionCustomSerializer() : base(serializationHeaders)
        {
        }
    }
}
