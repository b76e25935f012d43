using System;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using System.Linq;
using System.Xml.Linq;

namespace Talmevel.Shared
{
    /// <summary>
    /// Utility class to get around some serializer bugs, and allow stripping invalid Xml characters.
    /// </summary>
    /// <remarks>
    /// Unless otherwise specified, we typically represent serialized objects as binary (see Win32.SerializeToFile),
    /// or Xml (see below) but not UTF-7. UTF-7 incurs almost a 50% overhead for
    /// typical serializations, which comprise all ASCII text---all Latin characters are encoded with 2-bytes.
    /// </remarks>
    public static class TalmevelSerializer
    {
        #region Serialize methods

        /// <summary>
        /// Serializes an object to a file.
        /// </summary>
        /// <typeparam name="T">The type of the object to serialize.</typeparam>
        /// <param name="pT">The object to be serialized.</param>
        /// <param name="sFileStateName">The name of the file to which to serialize the object.</param>
        /// <param name="bBinary">Whether the serialized object should be in binary form.</param>
        public static void Serialize<T>(T pT, string sFileStateName, bool bBinary)
        {
            FileStream fs = null;
            try
            {
                // The folder is created first so that a path with a missing directory does not
                // make the open fail.
                Win32.CreateDirectory(Win32.GetDirectoryName(sFileStateName));
                // FileMode.Create truncates any existing file. FileShare.None means
                // DeserializeFile cannot open the file while this write is in progress.
                fs = Win32.FileOpen(sFileStateName, FileMode.Create, FileAccess.Write, FileShare.None, Win32.API.EFileAttributes.Archive);
                // Closing is requested here. The Dispose in the finally block still covers a
                // failure before the writer exists, and disposing an already closed FileStream has
                // no effect.
                TalmevelSerializer.Serialize(pT, fs, true, bBinary);
            }
            finally
            {
                if (fs != null)
                {
                    fs.Dispose();
                }
            }
        }

        /// <summary>
        /// Serializes an object onto a stream.
        /// </summary>
        /// <typeparam name="T">The type of the object to serialize.</typeparam>
        /// <param name="pT">The object to be serialized.</param>
        /// <param name="fs">The stream onto which to serialize the object.</param>
        /// <param name="bClose">Whether to close the stream as part of the serialization (generally, do not set this to true
        /// if the stream should persist, even after the XmlWriter is collected).</param>
        /// <param name="bBinary">Whether to serialize in binary. Note the extra overhead if this is false. We default to binary.</param>
        public static void Serialize<T>(T pT, Stream fs, bool bClose, bool bBinary)
        {
            // Text output from this overload always carries the UTF-8 byte order mark.
            Serialize(pT, fs, bClose, bBinary, true);
        }

        /// <summary>
        /// Serializes an object onto a stream.
        /// </summary>
        /// <typeparam name="T">The type of the object to serialize.</typeparam>
        /// <param name="t">The object to be serialized.</param>
        /// <param name="stream">The stream onto which to serialize the object.</param>
        /// <param name="closeStream">Whether to close the stream as part of the serialization (generally, do not set this to true
        /// if the stream should persist, even after the XmlWriter is collected).</param>
        /// <param name="writeBinary">Whether to serialize in binary. Note the extra overhead if this is false. We default to binary.</param>
        /// <param name="emitBom">Whether the Unicode byte order mark should be written out in front of a UTF-8 encoded response.</param>
        public static void Serialize<T>(T t, Stream stream, bool closeStream, bool writeBinary, bool emitBom)
        {
            XmlWriter writer = null;
            try
            {
                // The serializer is built for the static type T. An instance of a derived type
                // that T does not list as a known type fails to serialize.
                DataContractSerializer serializer = new DataContractSerializer(typeof(T));
                if (writeBinary)
                {
                    // This is binary XML, not text. Only XmlDictionaryReader.CreateBinaryReader
                    // can read it back, which is the bBinary path of Deserialize.
                    writer = XmlDictionaryWriter.CreateBinaryWriter(stream);
                }
                else
                {
                    writer = XmlWriter.Create(stream, new XmlWriterSettings()
                                                                {
                                                                   Indent = true,
                                                                   Encoding = new UTF8Encoding(emitBom)
                                                                });
                }
                serializer.WriteObject(writer, t);
            }
            finally
            {
                if(writer != null)
                {
                    // Flush runs even when WriteObject threw, so a partial document can still
                    // reach the stream. When closeStream is false the writer is only flushed, and
                    // the stream stays usable by the caller.
                    writer.Flush();
                    if(closeStream)
                    {
                        writer.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Serializes an object to an in-memory Xml data structure.
        /// </summary>
        /// <param name="value">The object to serialize.</param>
        /// <param name="knownSerializationTypes">Known serialization types from the serializer hierarchy.</param>
        /// <returns>An Xml data structure encapsulating the serialized object.</returns>
        public static XElement XSerialize<T>(T value, Type[] knownSerializationTypes = null)
        {
            return TalmevelSerializer.XSerialize(value, typeof(T), knownSerializationTypes);
        }

        /// <summary>
        /// Serializes an object to an in-memory Xml data structure.
        /// </summary>
        /// <param name="value">The object to serialize.</param>
        /// <param name="type">The type of the object. This must match the type for which the serializer was instantiated, though
        /// it need not be the exact same type. For instance, the serializer may have been instantiated on a base class of a subclass,
        /// which is actually the type being serialized.</param>
        /// <param name="knownSerializationTypes">Known serialization types from the serializer hierarchy.</param>
        /// <returns>An Xml data structure encapsulating the serialized object.</returns>
        public static XElement XSerialize(object value, Type type, Type[] knownSerializationTypes = null)
        {
            // Writing into an in-memory document keeps the result as a tree, so invalid characters
            // can be stripped node by node afterwards.
            var xdoc = new XDocument();
            using (var writer = xdoc.CreateWriter())
            {
                DataContractSerializer serializer;
                if (knownSerializationTypes != null)
                {
                    serializer = new DataContractSerializer(type, knownSerializationTypes);
                }
                else
                {
                    serializer = new DataContractSerializer(type);
                }
                serializer.WriteObject(writer, value);
            }
            // Descendants are in document order, so the first one is the root element the
            // serializer wrote.
            var xelement = xdoc.Descendants().First();
            // Stripping happens after serialization, so the returned tree can differ from the
            // object: each invalid character becomes a space.
            StripInvalidXmlCharacters(xelement);
            return xelement;
        }

        /// <summary>
        /// Strips invalid Xml characters from any Xml text node encapsulated by the
        /// indicated node.
        /// </summary>
        /// <param name="node">The Xml node to be stripped. All attributes and descendants
        /// will also be stripped.</param>
        public static void StripInvalidXmlCharacters(XNode node)
        {
            // first, check: i it an element (strip all attributes) or a text node (strip all occurrences).
            // else: ignore
            if (node is XElement)
            {
                var element = (XElement)node;
                foreach (var attribute in element.Attributes())
                {
                    attribute.SetValue(StripInvalidXmlCharacters(attribute.Value));
                }
                // traverse the descendants
                foreach (var child in element.Nodes())
                {
                    StripInvalidXmlCharacters(child);
                }
            }
            else if (node is XText)
            {
                var text = (XText)node;
                text.Value = StripInvalidXmlCharacters(text.Value);
            }
        }


        /// <summary>
        /// Strips invalid Xml characters from a string.
        /// </summary>
        /// <param name="source">The string to be cleaned.</param>
        /// <returns>A clean string.</returns>
        public static string StripInvalidXmlCharacters(string source)
        {
            string result = null;
            // A null input returns null, not an empty string.
            if (source != null)
            {
                result = new string(source
                    .Select( (ch, i) => new { ch, isValidChar = ch == '\t' || ch == '\n' || ch == '\r' || (ch >= ' ' && ch <= 0xD7FF || ch >= 0xE000 && ch <= 0xFFFD) || char.IsSurrogatePair(source, i) || i > 0 && char.IsSurrogatePair(source, i - 1) })
                    .Select( a => a.isValidChar ? a.ch : ' ')
                    .ToArray());
            }
            return result;
        }

        /// <summary>
        /// Strips invalid Xml binary format from a stream.
        /// </summary>
        /// <param name="inputStream">The stream to read from.</param>
        /// <param name="outputStream">The stream to writ to.</param>
        public static void StripInvalidXmlCharacters(Stream inputStream, Stream outputStream)
        {
            // Disposing the reader and the writer also closes both streams, so neither can be
            // reused by the caller afterwards.
            using (StreamReader reader = new StreamReader(inputStream))
            using (StreamWriter writer = new StreamWriter(outputStream) { AutoFlush = true })
            {
                // A chunk never ends between the two halves of a surrogate pair, so where a chunk
                // ends does not affect the output.
                char[] buffer = new char[4096];
                // The seek must come before the first Read, because StreamReader buffers. It
                // requires a seekable input, and anything already consumed from the stream is read
                // again.
                inputStream.Seek(0, SeekOrigin.Begin);

                // Starting at 1 lets the loop run at least once. The last pass reads 0 characters
                // and writes an empty string.
                int readChars = 1;
                while (readChars > 0)
                {
                    readChars = reader.Read(buffer, 0, buffer.Length - 1);
                    if (readChars > 0 && char.IsHighSurrogate(buffer[readChars - 1]))
                    {
                        readChars += reader.Read(buffer, readChars, 1);
                    }
                    string str = StripInvalidXmlCharacters(new string(buffer, 0, readChars));
                    writer.Write(str);
                }
            }
        }

        /// <summary>
        /// Serializes an object as a string representation. This is most often used to generate a wire-compatible
        /// representation of the serialized object to be passed around through remote interfaces or
        /// stored in a database.
        /// </summary>
        /// <typeparam name="T">The type of the object to be serialized.</typeparam>
        /// <param name="value">The object to be serialized.</param>
        /// <param name="isBinary">Mark whether the value should produce a binary 
        /// dictionary representation. In general, the binary dictionary
        /// representation is smaller, and less verbose than the non-binary representation,
        /// whose readability comes at the price of larger size and an Xml-encoding of 
        /// the object, which may not be appropriate.</param>
        /// <param name="indent">If true, the XmlWriter used to generate the string representation will be allowed to 
        /// indent the text.</param>
        /// <returns>A string encapsulating the serialized representation of the object.</returns>
        public static string StringSerialize<T>(T value, bool isBinary, bool indent = false)
        {
            string retVal;
            if(isBinary)
            {
                // The binary form is base64 text of binary XML. The indent flag has no effect on
                // this path.
                retVal = PlaintextSerialize<T>(value);
            }
            else
            {
                retVal = StringSerialize(value, typeof(T), indent);
            }
            return retVal;
        }

        /// <summary>
        /// Serializes an object as a string representation. This is most often used to generate a wire-compatible
        /// representation of the serialized object to be passed around through remote interfaces or
        /// stored in a database.
        /// </summary>
        /// <param name="value">The object to be serialized.</param>
        /// <param name="type">The type of the object. This must match the type for which the serializer was instantiated, though
        /// it need not be the exact same type. For instance, the serializer may have been instantiated on a base class of a subclass,
        /// which is actually the type being serialized.</param>
        /// <param name="indent">If true, the XmlWriter used to generate the string representation will be allowed to indent the text.</param>
        /// <returns>A string encapsulating the serialized representation of the object.</returns>
        public static string StringSerialize(object value, Type type, bool indent = false)
        {
            DataContractSerializer serializer = new DataContractSerializer(type);
            StringBuilder sb = new StringBuilder();
            // A writer over a StringBuilder declares UTF-16 in the XML declaration, whatever
            // encoding the string is later stored in.
            using(XmlWriter writer = XmlWriter.Create(sb, new XmlWriterSettings { Indent = indent }))
            {
                serializer.WriteObject(writer, value);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Provides a base64-encoded binary dictionary representation of the object. This is
        /// more reliable than encoding a UTF-8 object in some textual forms (for instance, rendering in
        /// Xml).
        /// </summary>
        /// <typeparam name="T">The type of the object.</typeparam>
        /// <param name="objectToSerialize">The object to serialize.</param>
        /// <returns>A string encapsulating the serialized representation of the object.</returns>
        public static string PlaintextSerialize<T>(T objectToSerialize)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                TalmevelSerializer.Serialize(objectToSerialize, stream, true, true);
                // MemoryStream.ToArray still works after the stream has been closed by Serialize.
                return Convert.ToBase64String(stream.ToArray());
            }
        }

        #endregion

        #region Deserialize methods
        public static T DeserializeFile<T>(string sFileStateName, bool bBinary)
        {
            FileStream fs = null;
            try
            {
                // FileShare.ReadWrite still conflicts with the FileShare.None that Serialize uses,
                // so a read and a write of the same file cannot overlap. bBinary must match the
                // flag the file was written with.
                fs = Win32.FileOpen(sFileStateName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, Win32.API.EFileAttributes.Archive);
                return TalmevelSerializer.Deserialize<T>(fs, true, bBinary);
            }
            finally
            {
                if (fs != null)
                {
                    fs.Dispose();
                }
            }
        }

        public static T Deserialize<T>(Stream fs, bool bClose, bool bBinary)
        {
            DataContractSerializer serializer = new DataContractSerializer(typeof(T));
            XmlReader reader;
            if (bBinary)
            {
                // Max quotas remove the length, depth and string-size limits, so input of any size
                // is read in full.
                reader = XmlDictionaryReader.CreateBinaryReader(fs, XmlDictionaryReaderQuotas.Max);
            }
            else
            {
                reader = XmlReader.Create(fs, new XmlReaderSettings() { IgnoreWhitespace = true });
            }
            // The reader is closed only when bClose is true. Otherwise the caller still owns the
            // stream position after the object.
            T t = (T)serializer.ReadObject(reader);
            if(bClose)
            {
                reader.Close();
            }
            return t;
        }

        public static T Deserialize<T>(ArraySegment<byte> bytes, bool bClose, bool bBinary)
        {
            DataContractSerializer serializer = new DataContractSerializer(typeof(T));
            XmlReader reader;
            if (bBinary)
            {
                // Only the bytes from Offset to Offset + Count are read. The rest of the array is
                // ignored.
                reader = XmlDictionaryReader.CreateBinaryReader(bytes.Array, bytes.Offset, bytes.Count, XmlDictionaryReaderQuotas.Max);
            }
            else
            {
                reader = XmlReader.Create(new MemoryStream(bytes.Array, bytes.Offset, bytes.Count), new XmlReaderSettings() { IgnoreWhitespace = true });
            }
            T t = (T)serializer.ReadObject(reader);
            if (bClose)
            {
                reader.Close();
            }
            return t;
        }

        #endregion

        /// <summary>
        /// Reconstitutes an object serialized to an in-memory Xml document.
        /// </summary>
        /// <typeparam name="T">The type of object being reconstituted.</typeparam>
        /// <param name="xelement">The in-memory serialization of the object.</param>
        /// <param name="knownSerializationTypes">Any known serialization types of serialization hierarchy.</param>
        /// <returns>A reconstituted instance of type T.
        /// </returns>
        public static T Deserialize<T>(XElement xelement, Type[] knownSerializationTypes = null)
        {
            // The cast throws InvalidCastException if the stored root does not produce a T.
            return (T)TalmevelSerializer.Deserialize(xelement, typeof(T), knownSerializationTypes);
        }

        /// <summary>
        /// Reconstitutes an object serialized to an in-memory Xml document.
        /// </summary>
        /// <param name="xelement">The in-memory serialization of the object.</param>
        /// <param name="type">The type of the object.</param>
        /// <param name="knownSerializationTypes">Any known serialization types of serialization hierarchy.</param>
        /// <returns>A reconstituted instance of the indicated type.
        /// </returns>
        public static object Deserialize(XElement xelement, Type type, Type[] knownSerializationTypes = null)
        {
            DataContractSerializer serializer;
            if (knownSerializationTypes != null)
            {
                serializer = new DataContractSerializer(type, knownSerializationTypes);
            }
            else
            {
                serializer = new DataContractSerializer(type);
            }
            using (XmlReader reader = xelement.CreateReader())
            {
                return serializer.ReadObject(reader);
            }
        }

        /// <summary>
        /// Deserializes an object from a string representation.
        /// </summary>
        /// <typeparam name="T">The type of the object to deserialize.</typeparam>
        /// <param name="value">The string containing the deserialized representation of the object.</param>
        /// <param name="isBinary">This parameter must match the value of the isBinary argument
        /// used to serialize the object being deserialized as the object was 
        /// serialized either as a binary dictionary or in Xml format.</param>
        /// <returns>A reconstituted instance of the object.</returns>
        public static T Deserialize<T>(string value, bool isBinary)
        {
            T retVal;
            if(isBinary)
            {
                // isBinary must match how the string was produced. XML text given to the base64
                // decoder throws FormatException.
                retVal = PlaintextDeserialize<T>(value);
            }
            else
            {
                retVal = (T)Deserialize(value, typeof(T));
            }
            return retVal;
        }

        /// <summary>
        /// Deserializes an object from a string representation.
        /// </summary>
        /// <param name="value">The string containing the deserialized representation of the object.</param>
        /// <param name="type">The type of the object.</param>
        /// <returns>A reconstituted instance of the object.</returns>
        public static object Deserialize(string value, Type type)
        {
            DataContractSerializer serializer = new DataContractSerializer(type);
            using (StringReader stringReader = new StringReader(value))
            using (XmlReader reader = XmlReader.Create(stringReader, new XmlReaderSettings() { IgnoreWhitespace = true }))
            {
                return serializer.ReadObject(reader);
            }
        }

        /// <summary>
        /// Reconstitutes an objected stored in a base64-encoded binary dictionary form.
        /// </summary>
        /// <typeparam name="T">The type of the reconstituted object.</typeparam>
        /// <param name="plaintextSerialization">The plaintext encoded serialization of the object.</param>
        /// <returns>An instance of type T.</returns>
        public static T PlaintextDeserialize<T>(string plaintextSerialization)
        {
            // A null string or invalid base64 throws before any deserialization starts.
            using (MemoryStream stream = new MemoryStream(Convert.FromBase64String(plaintextSerialization)))
            {
                return TalmevelSerializer.Deserialize<T>(stream, true, true);
            }
        }
    }
}
