/*
 * Builds content store keys from session, event target and file ids. A target key joins the
 * session id, a folder name chosen by event type, and the target id; a file key appends
 * "{fileId}.json" under that target key. The overloads taking ContentStoreEventKeys unpack it into
 * the Guid overloads.
 */
using Talmevel.Common;
using System.Collections.Generic;

namespace Talmevel.Data.Core.Helpers
{
    public class ContentStoreBackedEventKeyResolver
    {
        /// <summary>
        /// SpeakerNotesJson and Vtt share the "captions" folder, so their keys differ only by ids.
        /// A type absent from this table makes the indexer throw KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<EventTargetType, string> folderByEventTargetType = new Dictionary<EventTargetType, string>
        {
            { EventTargetType.AsrWebVtt, "asr-caption" },
            { EventTargetType.OcrOutput, "ocr-output" },
            { EventTargetType.SpeakerNotesJson, "captions" },
            { EventTargetType.Vtt, "captions" },
            { EventTargetType.AudioDescriptionSpeechSynthesis, "audio-descriptions" }
        };

        public string GetContentStoreEventFileKey(ContentStoreEventKeys captionDataKey)
        {
            // EventTargetFileId must be set, because reading Value on a null Guid? throws
            // InvalidOperationException.
            return GetContentStoreEventFileKey(
                captionDataKey.SessionPublicId,
                captionDataKey.EventTargetPublicId,
                captionDataKey.EventTargetFileId.Value,
                captionDataKey.EventTargetType);
        }

        public string GetContentStoreEventTargetKey(ContentStoreEventKeys captionDataKey)
        {
            return GetContentStoreEventTargetKey(
                captionDataKey.SessionPublicId,
                captionDataKey.EventTargetPublicId,
                captionDataKey.EventTargetType);
        }

        public string GetContentStoreEventFileKey(System.Guid sessionId, System.Guid eventTargetId, System.Guid fileId, EventTargetType eventTargetType)
        {
            // For example, session S, type AsrWebVtt, target T and file F are combined as S,
            // asr-caption, T and F.json, in that order.
            return Win32.PathCombine(GetContentStoreEventTargetKey(sessionId, eventTargetId, eventTargetType),
                               $"{fileId.ToString()}.json");
        }

        public string GetContentStoreEventTargetKey(System.Guid sessionId, System.Guid eventTargetId, EventTargetType eventTargetType)
        {
            return Win32.PathCombine(sessionId.ToString(), folderByEventTargetType[eventTargetType], eventTargetId.ToString());
        }
    }
}
