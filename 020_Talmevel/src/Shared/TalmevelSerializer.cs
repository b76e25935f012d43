using Talmevel.Common;
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace Talmevel.Shared
{
    /// <summary>
    /// Serializes data contract objects.
    /// </summary>
    public static class TalmevelSerializer
    {
        #region File

        /// <summary>
        /// Serializes an object to a file.
        /// </summary>
        /// <param name="pT">Object to serialize.</param>
        /// <param name="sFileStateName">File where the object is serialized.</param>
        /// <param name="bBinary">Whether serialization data should be stored in binary format.</param>
        public static void Serialize<T>(T pT, string sFileStateName, bool bBinary)
        {
            // Writes the object to a file. FileMode.Create below replaces any existing content,
            // and the finally block disposes the file even when serialization throws.
            FileStream fs = null;
            try
            {
                // Make sure the state file directory exists
                string sDir = Win32.GetDirectoryName(sFileStateName);
                Win32.CreateDirectory(sDir);

                // FileShare.None keeps other handles off the file until the stream is disposed.
                fs = Win32.FileOpen(sFileStateName, FileMode.Create, FileAccess.Write, FileShare.None, Win32.API.EFileAttributes.Archive);
                Serialize(pT, fs, true, bBinary);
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
        /// Serializes an object to a stream.
        /// </summary>
        /// <param name="pT">Object to serialize.</param>
        /// <param name="fs">Stream where the object is serialized.</param>
        /// <param name="bClose">Whether the writer should be closed after completion.</param>
        /// <param name="bBinary">Whether serialization data should be stored in binary format.</param>
        public static void Serialize<T>(T pT, System.IO.Stream fs, bool bClose, bool bBinary)
        {
            // Callers of this overload always get a UTF-8 byte order mark on text output. Binary
            // output ignores the flag.
            Serialize(pT, fs, bClose, bBinary, true);
        }

        /// <summary>
        /// Serializes an object to a stream.
        /// </summary>
        /// <param name="t">Object to serialize.</param>
        /// <param name="stream">Stream where the object is serialized.</param>
        /// <param name="closeStream">Whether the writer should be closed after completion.</param>
        /// <param name="writeBinary">Whether serialization data should be stored in binary format.</param>
        /// <param name="emitBom">Whether a byte order mark is written for text output.</param>
        public static void Serialize<T>(T t, Stream stream, bool closeStream, bool writeBinary, bool emitBom)
        {
            XmlWriter w = null;
            try
            {
                // Only the declared type T is known to the serializer. A derived runtime type must
                // be listed as a known type, or serialization fails.
                var serializer = new DataContractSerializer(typeof(T));

                if (writeBinary)
                {
                    // Binary XML can only be read back with the binary reader, so the same binary
                    // flag must be passed when deserializing.
                    w = XmlDictionaryWriter.CreateBinaryWriter(stream);
                }
                else
                {
                    // Indentation adds whitespace, which the text readers in Deserialize skip with
                    // IgnoreWhitespace.
                    w = XmlWriter.Create(
                        stream,
                        new XmlWriterSettings
                        {
                            Indent = true,
                            Encoding = new UTF8Encoding(emitBom, false)
                        });
                }

                serializer.WriteObject(w, t);
            }
            finally
            {
                if (w != null)
                {
                    // Flush runs even when the stream is left open, so a caller reading the stream
                    // afterwards sees the complete document.
                    w.Flush();
                    if (closeStream)
                        w.Close();
                }
            }
        }

        #endregion File
        #region XElement

        /// <summary>
        /// Serializes the specified value using the specified type with an optional set of known types, returning an <see cref="XElement"/> containing the serialized data.
        /// </summary>
        /// <typeparam name="T">The declared type of the <paramref name="value"/> to be serialized.</typeparam>
        /// <param name="value">The value to serialize.</param>
        /// <param name="knownSerializationTypes">An array of known types that can possibly be present within the object graph of the <paramref name="value"/> to be serialized.</param>
        /// <returns>An <see cref="XElement"/> containing the serialized data of <paramref name="value"/>.</returns>
        public static XElement XSerialize<T>(T value, Type[] knownSerializationTypes = null)
        {
            return XSerialize(value, typeof(T), knownSerializationTypes);
        }

        /// <summary>
        /// Serializes the specified value using the specified type with an optional set of known types, returning an <see cref="XElement"/> containing the serialized data.
        /// </summary>
        /// <param name="value">The value to serialize.</param>
        /// <param name="type">The declared <see cref="Type"/> of the <paramref name="value"/> to be serialized.</param>
        /// <param name="knownSerializationTypes">An array of known types that can possibly be present within the object graph of the <paramref name="value"/> to be serialized.</param>
        /// <returns>An <see cref="XElement"/> containing the serialized data of <paramref name="value"/>.</returns>
        public static XElement XSerialize(object value, Type type, Type[] knownSerializationTypes = null)
        {
            var xdocument = new XDocument();
            using (var nav = xdocument.CreateWriter())
            {
                var serializer = knownSerializationTypes == null
                    ? new DataContractSerializer(type)
                    : new DataContractSerializer(type, knownSerializationTypes);

                serializer.WriteObject(nav, value);
            }

            // The first descendant is the root element the serializer wrote, which is the object
            // itself. The XDocument wrapper is not returned.
            var result = xdocument.Descendants().First();

            // Cleans text and attribute values so the returned element holds only characters valid
            // in XML 1.0.
            StripInvalidXmlCharacters(result);

            return result;
        }

        /// <summary>
        /// Recurses through attributes, child elements and text nodes. Comments and processing
        /// instructions are left as they are. CData sections are cleaned because XCData derives
        /// from XText.
        /// </summary>
        public static void StripInvalidXmlCharacters(XNode node)
        {
            var element = node as XElement;
            if (element != null)
            {
                // Remove from attributes.
                foreach (var attribute in element.Attributes())
                {
                    attribute.SetValue(StripInvalidXmlCharacters(attribute.Value));
                }

                foreach (var childNode in element.Nodes())
                {
                    StripInvalidXmlCharacters(childNode);
                }
            }

            var textElement = node as XText;
            if (textElement != null)
            {
                textElement.Value = StripInvalidXmlCharacters(textElement.Value);
            }
        }

        public static string StripInvalidXmlCharacters(string source)
        {
            // A null input returns null, not an empty string.
            string result = null;
            if (source != null)
            {
                // Each disallowed character becomes a space, so length is kept: "a\x01b" becomes
                // "a b". A character outside the Basic Multilingual Plane is kept when both halves
                // of its surrogate pair are present; a lone surrogate half becomes a space.
                result = new string(source.Select((ch, i) => new
                {
                    ch,
                    isValidChar = (ch == '\x9') || (ch == '\xA') || (ch == '\xD')
                                || ((ch >= '\x20') && (ch <= '\xD7FF'))
                                || ((ch >= '\xE000') && (ch <= '\xFFFD'))
                                || char.IsSurrogatePair(source, i)
                                || ((i > 0) && char.IsSurrogatePair(source, i - 1))
                }).Select(a => a.isValidChar ? a.ch : ' ').ToArray());
            }
            
            return result;
        }

        public static void StripInvalidXmlCharacters(Stream inputStream, Stream outputStream)
        {
            // Disposing the reader also closes inputStream. The writer is created with leaveOpen,
            // so outputStream stays open. Output is written as UTF-8 without a byte order mark,
            // whatever the input encoding was.
            using (StreamReader reader = new StreamReader(inputStream, Encoding.UTF8, true))
            using (StreamWriter writer = new StreamWriter(outputStream, new UTF8Encoding(false), 4 * 1024, true) { AutoFlush = true })
            {
                char[] buffer = new char[4 * 1024];
                // The input must be seekable. Reading always starts from the beginning, whatever
                // the current position.
                inputStream.Seek(0, SeekOrigin.Begin);

                // Starts at 1 so the loop runs at least once. The final pass, with read equal to
                // 0, writes an empty string.
                int read = 1;
                while (read > 0)
                {
                    read = reader.Read(buffer, 0, buffer.Length - 1);
                    // A chunk never ends between the two halves of a surrogate pair, so where a
                    // chunk ends does not affect the output.
                    if ((read > 0) && char.IsHighSurrogate(buffer[read - 1]))
                    {
                        read += reader.Read(buffer, read, 1);
                    }

                    writer.Write(StripInvalidXmlCharacters(new string(buffer, 0, read)));
                }
            }
        }

        #endregion XElement
        #region String

        public static string StringSerialize<T>(T value, bool isBinary, bool indent = false)
        {
            // isBinary selects Base64 of binary XML. indent only applies to the text form.
            return isBinary ? PlaintextSerialize(value) : StringSerialize(value, typeof(T), indent);
        }

        public static string StringSerialize<T>(T value)
        {
            return StringSerialize(value, false);
        }

        public static string StringSerialize(object value, Type type, bool indent = false)
        {
            var serializer = new DataContractSerializer(type);
            var builder = new StringBuilder();
            var writerSettings = new XmlWriterSettings { Indent = indent };
            using (var writer = XmlWriter.Create(builder, writerSettings))
            {
                serializer.WriteObject(writer, value);
            }

            return builder.ToString();
        }

        public static string PlaintextSerialize<T>(T objectToSerialize)
        {
            using (var memoryStream = new MemoryStream())
            {
                // MemoryStream.ToArray still works after the stream has been closed, so the bytes
                // can be taken after serialization completes.
                Serialize(objectToSerialize, memoryStream, true, true);

                return Convert.ToBase64String(memoryStream.ToArray());
            }
        }

        #endregion String
        #region File

        /// <summary>
        /// Deserializes an object from a file.
        /// </summary>
        /// <param name="sFileStateName">File where the object is serialized.</param>
        /// <param name="bBinary">Whether serialization data is stored in binary format.</param>
        /// <returns>The object that was deserialized.</returns>
        public static T DeserializeFile<T>(string sFileStateName, bool bBinary)
        {
            FileStream fs = null;
            try
            {
                fs = Win32.FileOpen(sFileStateName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, Win32.API.EFileAttributes.Archive);
                // The stream is disposed in the finally block whether or not deserialization
                // succeeds.
                return Deserialize<T>(fs, true, bBinary);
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
        /// Deserializes an object from
        /// a stream
        /// </summary>
        /// <param name="fs">the stream.</param>
        /// <param name="bClose">whether the reader should be
        /// closed after completion</param>
        /// <param name="bBinary">whether or not the serialized 
        /// data is in binary format</param>
        /// <returns></returns>
        public static T Deserialize<T>(Stream fs, bool bClose, bool bBinary)
        {
            var serializer = new DataContractSerializer(typeof(T));
            XmlReader r;

            if (bBinary)
            {
                // Max quotas remove the binary reader's size and depth limits, so large object
                // graphs load.
                r = XmlDictionaryReader.CreateBinaryReader(fs, XmlDictionaryReaderQuotas.Max);
            }
            else
            {
                r = XmlReader.Create(
                    fs,
                    new XmlReaderSettings
                    {
                        IgnoreWhitespace = true
                    });
            }

            var result = (T)serializer.ReadObject(r);

            if (bClose)
                r.Close();

            return result;
        }

        public static T Deserialize<T>(ArraySegment<byte> bytes, bool bClose, bool bBinary)
        {
            var serializer = new DataContractSerializer(typeof(T));
            XmlReader r;

            if (bBinary)
            {
                // Reads straight from the segment's array. The bytes must stay unchanged until
                // ReadObject returns.
                r = XmlDictionaryReader.CreateBinaryReader(bytes.Array, bytes.Offset, bytes.Count, XmlDictionaryReaderQuotas.Max);
            }
            else
            {
                // The MemoryStream wraps the segment without copying it.
                r = XmlReader.Create(new MemoryStream(bytes.Array, bytes.Offset, bytes.Count), new XmlReaderSettings { IgnoreWhitespace = true });
            }

            var result = (T)serializer.ReadObject(r);

            if (bClose)
                r.Close();

            return result;
        }

        #endregion File
        #region XElement

        /// <summary>
        /// Deserializes the specified value using the specified type with an optional set of known types, returning the deserialized data.
        /// </summary>
        /// <typeparam name="T">The type of the value to deserialize.</typeparam>
        /// <param name="xelement">The value to deserialize.</param>
        /// <param name="knownSerializationTypes">An array of known types that can possibly be present within the object graph of the value to be deserialized.</param>
        /// <returns>The specified deserialized data.</returns>
        public static T Deserialize<T>(XElement xelement, Type[] knownSerializationTypes = null)
        {
            return (T)Deserialize(xelement, typeof(T), knownSerializationTypes);
        }

        /// <summary>
        /// Deserializes the specified value using the specified type with an optional set of known types, returning the deserialized data.
        /// </summary>
        /// <param name="xelement">The value to deserialize.</param>
        /// <param name="type">The type of the value to deserialize.</param>
        /// <param name="knownSerializationTypes">An array of known types that can possibly be present within the object graph of the value to be deserialized.</param>
        /// <returns>The specified deserialized data.</returns>
        public static object Deserialize(XElement xelement, Type type, Type[] knownSerializationTypes = null)
        {
            // knownSerializationTypes must cover the same derived types that were present when the
            // element was produced.
            var serializer = knownSerializationTypes == null
                ? new DataContractSerializer(type)
                : new DataContractSerializer(type, knownSerializationTypes);
            using (var nav = xelement.CreateReader())
            {
                return serializer.ReadObject(nav);
            }
        }

        #endregion XElement
        #region String

        public static T Deserialize<T>(string value, bool isBinary)
        {
            // isBinary must match the value used with StringSerialize: true expects Base64 of
            // binary XML, false expects XML text.
            return isBinary ? PlaintextDeserialize<T>(value) : (T)Deserialize(value, typeof(T));
        }

        public static T Deserialize<T>(string value)
        {
            return Deserialize<T>(value, false);
        }

        public static object Deserialize(string value, Type type)
        {
            var serializer = new DataContractSerializer(type);
            using (var reader = new StringReader(value))
            using (var xmlReader = XmlReader.Create(reader, new XmlReaderSettings { IgnoreWhitespace = true }))
            {
                return serializer.ReadObject(xmlReader);
            }
        }

        public static T PlaintextDeserialize<T>(string plaintextSerialization)
        {
            // Throws FormatException when the string is not valid Base64.
            byte[] bytes = Convert.FromBase64String(plaintextSerialization);

            using (var memoryStream = new MemoryStream(bytes))
            {
                return Deserialize<T>(memoryStream, true, true);
            }
        }

        #endregion String
    }
}
