/*
 * Holds the result of discovering one media URI: result code, duration, liveness, seekability,
 * tags, error, and a tree of stream descriptions under Topology. It is read from JSON with
 * Json.NET, using custom converters for Tags and Topology. CheckEqual compares every field except
 * Error, and ThrowIfFailed turns a result code other than Ok into an InvalidOperationException.
 */
using Newtonsoft.Json;
using System;
using System.Text;

namespace Talmevel.Media.Composition.Discovery
{

    public class DiscoveredInfo
    {
        #region Fields

        public long Duration;

        public GError Error;

        public bool Live;

        public DiscovererResultCode ResultCode;

        public bool Seekable;

        [JsonConverter(typeof(TagListJsonConverter))]
        public TagList Tags;

        /// <summary>
        /// The root of the description tree, whose concrete type the converter chooses, such as a
        /// ContainerInfo with child streams.
        /// </summary>
        [JsonConverter(typeof(PackagedMediaInfoJsonConverter))]
        public IPackagedMediaInfo Topology;

        public string Uri;

        #endregion

        #region Public Methods

        public static bool CheckEqual(DiscoveredInfo a, DiscoveredInfo b)
        {
            if (a == null && b == null)
            {
                return true;
            }
            if (a == null || b == null)
            {
                return false;
            }
            // Error is not part of this comparison, so two results that differ only in error
            // details are equal.
            return a.ResultCode == b.ResultCode &&
                   a.Duration == b.Duration &&
                   a.Live == b.Live &&
                   a.Seekable == b.Seekable &&
                   Struct.CheckEqual(a.Tags, b.Tags) &&
                   string.Equals(a.Uri, b.Uri) &&
                   PackagedMediaInfo.CheckEqual(a.Topology, b.Topology);
        }

        public static DiscoveredInfo FromJson(string json)
        {
            return JsonConvert.DeserializeObject<DiscoveredInfo>(json);
        }

        /// <summary>
        /// Builds the message as the optional sentence, the result code, any error text, then the
        /// optional filename. For example, sentence "Probe failed.", code C, no error and filename
        /// "a.mp4" give: Probe failed.  Media discovery failed with result code "C".  Filename:
        /// a.mp4
        /// </summary>
        public void ThrowIfFailed(string filename, string sentence)
        {
            if (ResultCode != DiscovererResultCode.Ok)
            {
                var text = new StringBuilder();

                if (sentence != null)
                {
                    text.Append(sentence);
                    text.Append("  ");
                }

                text.Append("Media discovery failed with result code \"");
                text.Append(ResultCode);
                text.Append("\"");

                if (Error != null)
                {
                    text.Append(" and the following error information:  ");
                    // The error is appended through its ToString.
                    text.Append(Error);
                }

                text.Append(".");

                if (filename != null)
                {
                    text.Append("  Filename:  ");
                    text.Append(filename);
                }

                throw new InvalidOperationException(text.ToString());
            }
        }

        #endregion
    }
}
