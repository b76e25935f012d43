/*
 * Expands a sample description payload into a list of nested boxes and lets callers find them by
 * class. After the base loads raw Data, Load reads an entry count, then parses and loads that many
 * boxes in turn from an in-memory reader. Each entry therefore gets its registered class, such as
 * AVCSampleEntryBox.
 */
using System.Collections.Generic;
using System.Linq;

namespace Talmevel.Iso.IsoFile
{
    public class SampleEntryBox : FullBox
    {
        public override BoxType BoxType { get { return BoxType.SampleEntry; } }

        public List<IsoBox> SampleEntries { get; set; }

        /// <summary>
        /// Populates the box with a reference to the original data.
        /// </summary>
        /// <param name="reader">SampleEntry iso reader</param>
        /// <seealso cref="UnspecifiedIsoBox.Load"/>
        public override void Load(NetworkBinaryReader reader)
        {
           base.Load(reader);

           using (var stream = GetDataStream())
           using (NetworkBinaryReader dataReader = new NetworkBinaryReader(stream))
           {
               uint entryCount = dataReader.ReadUInt32();
               this.SampleEntries = new List<IsoBox>();
               for (uint i = 0; i < entryCount; i++)
               {
                   IsoBox sampleEntryBox = Parse(dataReader);
                   sampleEntryBox.Load(dataReader);
                   this.SampleEntries.Add(sampleEntryBox);
               }
           }
        }

        /// <summary>
        /// Returns the first entry of type T, or null when none matches; SampleEntries is set only
        /// by Load, so call this afterwards.
        /// </summary>
        public T GetSingleSampleEntry<T>() where T : class
        {
            return this.GetSampleEntries<T>().FirstOrDefault();
        }

        public IEnumerable<T> GetSampleEntries<T>() where T : class
        {
            return this.SampleEntries.Where(childBox => childBox is T).Select(childBox => childBox as T);
        }
    }
}
