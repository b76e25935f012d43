/*
 * Checks how the content-store-backed resolver builds storage keys for event targets. A key is
 * made of the session id, a folder named for the target type and the target id; a file key adds
 * the file id with ".json". Splitting on both separators keeps the assertions independent of
 * separator style.
 */
using System;
using System.Collections.Generic;
using Talmevel.Data;
using Talmevel.Data.Core.Helpers;
using Xunit;

namespace Talmevel.Tests.Data
{
    public class ContentStoreEventKeyTests
    {
        [Fact]
        public void FileKey_IsSessionFolderTargetAndFile()
        {
            var session = Guid.NewGuid();
            var target = Guid.NewGuid();
            var file = Guid.NewGuid();
            var resolver = new ContentStoreBackedEventKeyResolver();

            string key = resolver.GetContentStoreEventFileKey(new ContentStoreEventKeys
            {
                SessionPublicId = session,
                EventTargetPublicId = target,
                EventTargetFileId = file,
                EventTargetType = EventTargetType.AsrWebVtt,
            });

            // AsrWebVtt maps to the "asr-caption" folder, and SpeakerNotesJson below maps to
            // "captions".
            Assert.Equal(new[] { session.ToString(), "asr-caption", target.ToString(), file + ".json" }, key.Split('/', '\\'));
            Assert.Equal(new[] { session.ToString(), "captions", target.ToString() },
                resolver.GetContentStoreEventTargetKey(session, target, EventTargetType.SpeakerNotesJson).Split('/', '\\'));
            // Chat has no folder mapping, so the resolver throws KeyNotFoundException.
            Assert.Throws<KeyNotFoundException>(() => resolver.GetContentStoreEventTargetKey(session, target, EventTargetType.Chat));
        }
    }
}
