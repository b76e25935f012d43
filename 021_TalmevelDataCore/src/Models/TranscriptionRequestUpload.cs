/*
 * Input for uploading captions: a target delivery or stream, an optional language, caption data as
 * a System.IO.Stream and an edited flag.
 */
using System;
using Talmevel.Shared;

using IOStream = System.IO.Stream;

namespace Talmevel.Data.Core.Models
{
    public class TranscriptionRequestUpload
    {
        public Guid? DeliveryId { get; set; }
        public Guid? StreamId { get; set; }
        public ContentLanguage? TranscriptLanguage { get; set; }
        public IOStream CaptionStream { get; set; }
        public bool UploadEditedCaptions { get; set; }
    }
}
