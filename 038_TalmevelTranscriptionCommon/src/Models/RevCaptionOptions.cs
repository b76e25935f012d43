/*
 * Lists the caption inputs, subtitle language codes and output file formats for a caption order.
 * Because EmitDefaultValue is off, a null list is left out when serialized.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Talmevel.Transcription.Common.Models
{
    [DataContract]
    public class RevCaptionOptions
    {
        [DataMember(EmitDefaultValue = false)]
        public List<RevCaptionInputs> inputs; // REST: only 1 input, Rev: more
        [DataMember(EmitDefaultValue = false)]
        public List<string> subtitle_languages; // "en"
        [DataMember(EmitDefaultValue = false)]
        public List<string> output_file_formats; // "srt"
    }
}
