/*
 * Carries an XML manifest in a uuid box and keeps the raw Data bytes in step with it. Data holds
 * the version byte, three flag bytes and the serialized XML, and isDirty marks when the manifest
 * may have changed since Data was rebuilt. Load, the manifest constructor, and any read of Size or
 * call of WriteHeader while dirty rebuild Data. WriteData refuses to run while dirty, so the
 * header must be written before the payload.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using Talmevel.Iso.Smil;

namespace Talmevel.Iso.IsoFile
{
    public class IsmBox : FullBox
    {
        private bool isDirty;
        private IsmDocument ismManifest;

        public static readonly Guid UuidType = new Guid("a5d40b30-e814-11dd-ba2f-0800200c9a66");

        public IsmBox()
        {
        }

        public IsmBox(IsmDocument manifest)
        {
            Manifest = manifest;
            SyncWithXml();
        }

        public override BoxType BoxType
        {
            get { return Talmevel.Iso.IsoFile.BoxType.Uuid; }
        }

        public override Guid ExtendedType
        {
            get { return UuidType; }
        }

        /// <summary>
        /// Replaces the manifest without setting isDirty, so Data and Size keep the previous
        /// payload until Manifest is next read or assigned.
        /// </summary>
        public void Initialize()
        {
            this.ismManifest = new IsmDocument();
        }

        public IsmDocument Manifest
        {
            get
            {
                // assume that if someone has access to the document, they will change it.
                isDirty = true;

                return ismManifest;
            }
            set
            {
                isDirty = true;

                ismManifest = value;
            }
        }

        public override void Load(NetworkBinaryReader reader)
        {
            base.Load(reader);

            using (var stream = GetDataStream())
            {
                using (XmlReader xmlReader = XmlReader.Create(stream))
                {
                    // FullBox's data stream starts after the four version and flag bytes, so the
                    // XML reader sees only the document.
                    ismManifest = new IsmDocument(XDocument.Load(xmlReader));
                }
            }

            // Re-serializes at once, so Data holds the XmlWriter output rather than the bytes
            // read, and Size follows its length.
            SyncWithXml();
        }

        public override long Size
        {
            get
            {
                if (isDirty)
                {
                    SyncWithXml();
                }

                return base.Size;
            }
            set
            {
                base.Size = value;
            }
        }

        public override void WriteHeader(NetworkBinaryWriter writer)
        {
            if (isDirty)
            {
                SyncWithXml();
            }

            base.WriteHeader(writer);
        }

        public override void WriteData(NetworkBinaryWriter writer)
        {
            if (isDirty)
            {
                throw new InvalidOperationException(
                    "IsmcBox.WriteData may not be called while the xml payload is out of sync with the data array.  Call WriteHeader first.");
            }

            // ToArray() could return a larger buffer than our data, so write the exact number
            // of bytes at all times
            writer.Write(Data, 0, (int)DataSize);
        }

        private void SyncWithXml()
        {
            using (var stream = new MemoryStream())
            {
                // Version and Flags are read from the old Data here, before it is replaced below.
                stream.WriteByte(Version);
                stream.Write(Flags, 0, 3);
                using (var writer = XmlWriter.Create(stream))
                {
                    ismManifest.WriteTo(writer);
                }
                Data = stream.ToArray();
                // BoxType is Uuid, so the header is 8 + 16 = 24 bytes, or 32 if the box was read
                // with a 64-bit size; 1000 bytes of Data give a Size of 1024.
                base.Size = CalculateHeaderSize(Data.Length) + Data.Length;
            }
            isDirty = false;
        }
    }
}
