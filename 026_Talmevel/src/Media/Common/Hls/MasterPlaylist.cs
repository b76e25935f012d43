using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Talmevel.Common;

namespace Talmevel.Media.Common.Hls
{
    /// <summary>
    /// One stream variant of an HLS master playlist: its EXT-X-STREAM-INF attributes and the URI of its variant playlist.
    /// </summary>
    public class MasterPlaylistStreamVariant
    {
        public const string ClosedCaptionsValueNone = "NONE";

        public int? ProgramId;

        public int Bandwidth;

        /// <summary>
        /// Nullable so it is left out when unknown.
        /// </summary>
        public int? AverageBandwidth;

        public string Codecs;

        public Numerics.Int2.Size Resolution;

        public string ClosedCaptions;

        public string Uri;
    }

    /// <summary>
    /// An HLS master playlist (the variants of one presentation), as the remux jobs write it and the remuxers read it.
    /// </summary>
    public class MasterPlaylist
    {
        /// <summary>
        /// The first line of every playlist, master or variant.
        /// </summary>
        public const string Tag = "#EXTM3U";

        private const string StreamInfTag = "#EXT-X-STREAM-INF:";

        /// <summary>
        /// The master playlist tags other than EXT-X-STREAM-INF that Load accepts without ignoreUnknownTags.
        /// </summary>
        private static readonly string[] KnownTags = { "#EXT-X-VERSION:", "#EXT-X-INDEPENDENT-SEGMENTS" };

        private static readonly Regex AttributeRegex = new Regex(@"([A-Z0-9-]+)=(""[^""]*""|[^,]*)");

        public List<MasterPlaylistStreamVariant> Variants = new List<MasterPlaylistStreamVariant>();

        /// <summary>
        /// Reads a master playlist. With checkVariantPlaylistsExist, each variant's playlist must exist beside it; without
        /// ignoreUnknownTags, a tag other than the ones a master playlist of ours holds is an error.
        /// </summary>
        public static MasterPlaylist Load(string path, bool checkVariantPlaylistsExist, bool ignoreUnknownTags)
        {
            ChkArg.FileExists(path, nameof(path));

            var lines = File.ReadAllLines(path).Select(l => l.Trim()).Where(l => l.Length > 0).ToList();
            if (lines.Count == 0 || lines[0] != Tag)
            {
                throw new InvalidDataException($"Not an HLS playlist (no {Tag} line): {path}");
            }

            var playlist = new MasterPlaylist();
            MasterPlaylistStreamVariant pending = null;
            foreach (var line in lines.Skip(1))
            {
                if (line.StartsWith(StreamInfTag))
                {
                    pending = ParseStreamInf(line.Substring(StreamInfTag.Length));
                }
                else if (!line.StartsWith("#"))
                {
                    if (pending == null)
                    {
                        throw new InvalidDataException($"The URI {line} does not follow an EXT-X-STREAM-INF line: {path}");
                    }
                    pending.Uri = line;
                    playlist.Variants.Add(pending);
                    pending = null;
                }
                else if (line.StartsWith("#EXT") && !ignoreUnknownTags && !KnownTags.Any(line.StartsWith))
                {
                    throw new InvalidDataException($"Unexpected tag in the master playlist {path}: {line}");
                }
            }

            if (checkVariantPlaylistsExist)
            {
                var folder = Path.GetDirectoryName(path);
                foreach (var variant in playlist.Variants)
                {
                    var variantPath = Path.Combine(folder, variant.Uri);
                    if (!File.Exists(variantPath))
                    {
                        throw new FileNotFoundException("A variant playlist of the master playlist does not exist.", variantPath);
                    }
                }
            }

            return playlist;
        }

        private static MasterPlaylistStreamVariant ParseStreamInf(string attributeList)
        {
            var variant = new MasterPlaylistStreamVariant();
            foreach (Match match in AttributeRegex.Matches(attributeList))
            {
                var value = match.Groups[2].Value.Trim('"');
                switch (match.Groups[1].Value)
                {
                    case "PROGRAM-ID":
                        variant.ProgramId = int.Parse(value, CultureInfo.InvariantCulture);
                        break;
                    case "BANDWIDTH":
                        variant.Bandwidth = int.Parse(value, CultureInfo.InvariantCulture);
                        break;
                    case "AVERAGE-BANDWIDTH":
                        variant.AverageBandwidth = int.Parse(value, CultureInfo.InvariantCulture);
                        break;
                    case "CODECS":
                        variant.Codecs = value;
                        break;
                    case "RESOLUTION":
                        var dimensions = value.Split('x');
                        variant.Resolution = new Numerics.Int2.Size(
                            int.Parse(dimensions[0], CultureInfo.InvariantCulture), int.Parse(dimensions[1], CultureInfo.InvariantCulture));
                        break;
                    case "CLOSED-CAPTIONS":
                        variant.ClosedCaptions = value;
                        break;
                }
            }
            return variant;
        }

        /// <summary>
        /// The variant with the highest bandwidth (the first of equals).
        /// </summary>
        public MasterPlaylistStreamVariant SelectHighestBandwidth()
        {
            ChkExpect.IsNotNullOrEmpty(Variants, nameof(Variants));
            return Variants.Aggregate((best, v) => v.Bandwidth > best.Bandwidth ? v : best);
        }

        /// <summary>
        /// Measures the variants as written under folder: each variant playlist's target duration becomes its longest
        /// segment rounded up (and the playlist is saved again), its average bandwidth the bits of its segments over their
        /// duration, and its bandwidth the peak the probe measures over windows of one target duration, or the iPhone
        /// estimate (scaled by the probe's calibration) where that is higher, inflated by HlsMaxBandwidthInflationFactor.
        /// </summary>
        public void RecalculateBandwidthsAndTargetDurations(IHlsProbe hlsProbe, double?[] iPhoneBandwidthEstimates, string folder, CancellationToken cancellationToken)
        {
            ChkArg.IsNotNull(hlsProbe, nameof(hlsProbe));
            ChkArg.IsTrue(iPhoneBandwidthEstimates == null || iPhoneBandwidthEstimates.Length == Variants.Count,
                "{0} must have one entry per variant.", nameof(iPhoneBandwidthEstimates));

            for (int i = 0; i < Variants.Count; i++)
            {
                cancellationToken.ThrowIfCancellationRequested();

                var variant = Variants[i];
                var variantPath = Path.Combine(folder, variant.Uri);
                var variantPlaylist = VariantPlaylist.Load(variantPath);
                ChkExpect.IsNotNullOrEmpty(variantPlaylist.Segments, "The variant playlist {0} has no segments.", variantPath);

                variantPlaylist.TargetDuration = (int)Math.Ceiling(variantPlaylist.Segments.Max(s => s.Duration));
                variantPlaylist.Save(variantPath);

                var variantFolder = Path.GetDirectoryName(variantPath);
                var (realBitrate, calibration) = hlsProbe.MeasureBandwidth(variantPlaylist, variantFolder, variantPlaylist.TargetDuration, cancellationToken);

                var peak = Math.Max(realBitrate, calibration * (iPhoneBandwidthEstimates?[i] ?? 0));
                variant.Bandwidth = (int)Math.Ceiling(peak * Constants.HlsMaxBandwidthInflationFactor);
                variant.AverageBandwidth = (int)Math.Ceiling(
                    8.0 * variantPlaylist.Segments.Sum(s => variantPlaylist.SegmentLength(s, variantFolder))
                    / variantPlaylist.Segments.Sum(s => s.Duration));
            }
        }

        public void Save(string path)
        {
            var text = new StringBuilder();
            text.Append(Tag + "\n");
            foreach (var variant in Variants)
            {
                text.Append(StreamInfTag);
                text.Append("PROGRAM-ID=" + (variant.ProgramId ?? 1).ToString(CultureInfo.InvariantCulture));
                text.Append(",BANDWIDTH=" + variant.Bandwidth.ToString(CultureInfo.InvariantCulture));
                if (variant.AverageBandwidth.HasValue)
                {
                    text.Append(",AVERAGE-BANDWIDTH=" + variant.AverageBandwidth.Value.ToString(CultureInfo.InvariantCulture));
                }
                if (variant.Codecs != null)
                {
                    text.Append(",CODECS=\"" + variant.Codecs + "\"");
                }
                if (variant.Resolution != null && variant.Resolution.Width > 0 && variant.Resolution.Height > 0)
                {
                    text.Append(",RESOLUTION=" + variant.Resolution.Width + "x" + variant.Resolution.Height);
                }
                if (variant.ClosedCaptions != null)
                {
                    text.Append(",CLOSED-CAPTIONS=" + variant.ClosedCaptions);
                }
                text.Append("\n" + variant.Uri + "\n");
            }
            File.WriteAllText(path, text.ToString(), new UTF8Encoding(false));
        }
    }
}
