/*
 * Checks the key strings for HLS media playlists and how playlist items hash and compare. A key
 * names a path under a prefix folder, built from the id, the bitrate and an index file name. Items
 * hash their bytes with CRC-32C and compare by content, whether built from an array, an array
 * segment or a stream.
 */
using System;
using System.IO;
using System.Text;
using Talmevel.Data.Public.Models;
using Xunit;

namespace Talmevel.Tests.Data
{
    public class HlsKeysTests
    {
        [Fact]
        public void Keys_NameThePlaylistPaths()
        {
            var id = Guid.Parse("0f8fad5b-d9cb-469f-a165-70867728950e");

            Assert.Equal("_hlsbc/0f8fad5b-d9cb-469f-a165-70867728950e/800/index.m3u8", HlsMediaPlaylistKey.MakeHlsKey(id, 800, false).ContentStorePath);
            var skipping = HlsMediaPlaylistKey.MakeHlsKey(id, 800, true);
            // The true flag selects index2.m3u8, and ToString then puts a 2 between the id and the
            // bitrate.
            Assert.Equal("_hlsbc/0f8fad5b-d9cb-469f-a165-70867728950e/800/index2.m3u8", skipping.ContentStorePath);
            Assert.Equal("0f8fad5b-d9cb-469f-a165-70867728950e/2/800", skipping.ToString());
            // RTMP keys use their own prefix and put the number before the index file.
            Assert.Equal("_rtmp/0f8fad5b-d9cb-469f-a165-70867728950e/2/index.m3u8", HlsMediaPlaylistKey.MakeRTMPKey(id, 2).ContentStorePath);
        }

        [Fact]
        public void PlaylistItem_HashesItsContentWithCrc32C_AndComparesByContent()
        {
            byte[] bytes = Encoding.ASCII.GetBytes("123456789");
            var item = new HlsMediaPlaylistItem(bytes);

            // The CRC-32C check value of "123456789".
            Assert.Equal(unchecked((int)0xE3069283), item.GetHashCode());

            // The buffer capacity is larger than the nine written bytes, and after Write the
            // position sits at their end. The item must still take exactly those nine bytes.
            var stream = new MemoryStream(256);
            stream.Write(bytes, 0, bytes.Length);
            var fromStream = new HlsMediaPlaylistItem(stream);
            Assert.True(item == fromStream);
            Assert.Equal(item.GetHashCode(), fromStream.GetHashCode());
            // An item built from eight of the nine bytes must not be equal.
            Assert.False(item == new HlsMediaPlaylistItem(new ArraySegment<byte>(bytes, 0, 8)));
        }

        [Fact]
        public void PlaylistItem_IsBuiltFromAStreamOverAnExistingArray()
        {
            byte[] bytes = Encoding.ASCII.GetBytes("123456789");

            // The stream wraps the array directly, and the item built from it must equal the one
            // built from the array.
            var fromStream = new HlsMediaPlaylistItem(new MemoryStream(bytes));

            Assert.True(new HlsMediaPlaylistItem(bytes) == fromStream);
        }
    }
}
