/*
 * Describes a container found by media discovery as a PackagedMediaInfo of type Container that
 * holds the descriptions of its child streams. CheckEqual compares two containers, including their
 * streams in order.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Talmevel.Media.Composition.Discovery
{
    public class ContainerInfo : PackagedMediaInfo
    {
        #region Fields

        /// <summary>
        /// Entries are typed as IPackagedMediaInfo, so one list can mix stream kinds.
        /// Deserialization goes through NodeInfoListJsonConverter.
        /// </summary>
        [JsonConverter(typeof(NodeInfoListJsonConverter))]
        public List<IPackagedMediaInfo> Streams;

        #endregion

        #region Properties

        public override PackagedMediaInfoType Type => PackagedMediaInfoType.Container;

        #endregion

        #region Public Methods

        public static bool CheckEqual(ContainerInfo a, ContainerInfo b)
        {
            if (a == null && b == null)
            {
                return true;
            }
            if (a == null || b == null)
            {
                return false;
            }
            if (!PackagedMediaInfo.CheckEqualCommon(a, b))
            {
                return false;
            }
            // The streams are compared only after the common fields match, and two null lists
            // count as equal.
            if (a.Streams == null && b.Streams == null)
            {
                return true;
            }
            if (a.Streams == null || b.Streams == null)
            {
                return false;
            }
            if (a.Streams.Count != b.Streams.Count)
            {
                return false;
            }

            // The counts are already equal, so both enumerators finish together. Each pair at the
            // same position goes to PackagedMediaInfo.CheckEqual, so the same streams in another
            // order are unequal.
            using (var aIter = a.Streams.GetEnumerator())
            using (var bIter = b.Streams.GetEnumerator())
            {
                while (aIter.MoveNext() && bIter.MoveNext())
                {
                    if (!PackagedMediaInfo.CheckEqual(aIter.Current, bIter.Current))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        #endregion

    }
}
