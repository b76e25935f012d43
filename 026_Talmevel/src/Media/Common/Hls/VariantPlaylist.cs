using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Talmevel.Common;

namespace Talmevel.Media.Common.Hls
{
    /// <summary>
    /// One media segment of a variant playlist: its EXTINF duration, its URI and, for a single-file playlist, the length
    /// of its EXT-X-BYTERANGE.
    /// </summary>
    public class VariantPlaylistSegment
    {
        public double Duration;

        public string Uri;

        public long? ByteRangeLength;
    }

    /// <summary>
    /// An HLS variant (media) playlist. The lines are kept as read, so Save writes them back with only the target
    /// duration changed.
    /// </summary>
    public class VariantPlaylist
    {
        private const string TargetDurationTag = "#EXT-X-TARGETDURATION:";

        private List<string> Lines { get; set; }

        public int TargetDuration { get; set; }

        public List<VariantPlaylistSegment> Segments { get; } = new List<VariantPlaylistSegment>();

        public static VariantPlaylist Load(string path)
        {
            ChkArg.FileExists(path, nameof(path));

            var playlist = new VariantPlaylist { Lines = File.ReadAllLines(path).ToList() };
            if (playlist.Lines.Count == 0 || playlist.Lines[0].Trim() != MasterPlaylist.Tag)
            {
                throw new InvalidDataException($"Not an HLS playlist (no {MasterPlaylist.Tag} line): {path}");
            }

            VariantPlaylistSegment pending = null;
            foreach (var rawLine in playlist.Lines.Skip(1))
            {
                var line = rawLine.Trim();
                if (line.StartsWith(TargetDurationTag))
                {
                    playlist.TargetDuration = int.Parse(line.Substring(TargetDurationTag.Length), CultureInfo.InvariantCulture);
                }
                else if (line.StartsWith("#EXTINF:"))
                {
                    pending = new VariantPlaylistSegment
                    {
                        Duration = double.Parse(line.Substring("#EXTINF:".Length).Split(',')[0], CultureInfo.InvariantCulture)
                    };
                }
                else if (line.StartsWith("#EXT-X-BYTERANGE:") && pending != null)
                {
                    // length[@offset]
                    pending.ByteRangeLength = long.Parse(line.Substring("#EXT-X-BYTERANGE:".Length).Split('@')[0], CultureInfo.InvariantCulture);
                }
                else if (line.Length > 0 && !line.StartsWith("#") && pending != null)
                {
                    pending.Uri = line;
                    playlist.Segments.Add(pending);
                    pending = null;
                }
            }

            return playlist;
        }

        /// <summary>
        /// The bytes of a segment: its byte range, or the length of its file under folder.
        /// </summary>
        public long SegmentLength(VariantPlaylistSegment segment, string folder)
        {
            return segment.ByteRangeLength ?? new FileInfo(Path.Combine(folder, segment.Uri)).Length;
        }

        public void Save(string path)
        {
            var lines = Lines.Select(l => l.Trim().StartsWith(TargetDurationTag)
                ? TargetDurationTag + TargetDuration.ToString(CultureInfo.InvariantCulture)
                : l);
            File.WriteAllText(path, string.Join("\n", lines) + "\n", new UTF8Encoding(false));
        }
    }
}
