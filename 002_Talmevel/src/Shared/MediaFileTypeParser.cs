/*
 * Maps a file name to a MediaFileType from the text after its last dot, checking special cases
 * before a case-insensitive enum parse.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Talmevel.Shared
{
    public static class MediaFileTypeParser
    {
        public static MediaFileType ParseFromFilename(string filename)
        {
            if (string.IsNullOrEmpty(filename))
            {
                throw new ArgumentNullException();
            }
            List<string> parts = new List<string>(filename.Split('.'));
            // These are substring tests, so "ismv" and "isma" must come before "ism", which they
            // contain: "a.ismv" gives ism, while "a.ism" gives manifest.
            if (parts.Last().Contains("ismv") || parts.Last().Contains("isma"))
            {
                return MediaFileType.ism;
            }
            else if (parts.Last().Contains("ism"))
            {
                return MediaFileType.manifest;
            }

            try
            {
                return (MediaFileType)Enum.Parse(typeof(MediaFileType), parts.Last(), true);
            }
            catch
            {
                return MediaFileType.unknown;
            }
        }
    }
}
