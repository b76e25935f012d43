// Chunked-upload receiver area of the product-server stand-in: the ISLReceiver SOAP service that the recorder's upload
// senders (011's CQueueDataSenderExecutive, BatchSender) call over BasicHttpBinding with MTOM (ReceiverHTTPBinding;
// a text/xml request gets a text/xml answer). It keeps each stream posted to it, tells the sender which chunks it
// needs, commits a chunk only when its SHA-512 matches the hash the sender sent, asks a sender to compare chunks when a
// known stream comes back replaced, and holds a finalized stream whose chunks are all in as a whole file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace StandInServers
{
    public partial class ProductServer
    {
        private const string NetworkNs = "http://schemas.datacontract.org/2004/07/Talmevel.Network";
        private static readonly XNamespace XopNs = "http://www.w3.org/2004/08/xop/include";

        public const string ReceiverPath = "Talmevel/Services/Receiver.svc";

        /// <summary>The chunk size the receiver asks senders for.</summary>
        public uint ReceiverChunkSize { get; set; } = 64 * 1024;

        private readonly Dictionary<string, ReceiverStream> receiverStreams = new Dictionary<string, ReceiverStream>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The streams that arrived whole (finalized, every chunk committed), by stream ID.</summary>
        public Dictionary<string, byte[]> ReceivedFiles { get; } = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);

        /// <summary>How many chunks were refused because their data did not match their hash.</summary>
        public int RefusedChunks { get; private set; }

        [Route("POST", @"/Talmevel/Services/Receiver\.svc")]
        private StandInResponse Receive(StandInRequest request)
        {
            bool mtom = (request.Header("Content-Type") ?? "").StartsWith("multipart/related", StringComparison.OrdinalIgnoreCase);
            XElement operation = (mtom ? ReadMtomEnvelope(request.Body) : XElement.Parse(request.BodyText))
                .Element(Soap + "Body").Elements().First();
            XElement[] args = operation.Elements().ToArray();
            string name = operation.Name.LocalName;
            object result;
            lock (receiverStreams)
            {
                switch (name)
                {
                    case "ChunkSize":
                        result = ReceiverChunkSize;
                        break;
                    case "PostDataStream":
                        result = PostDataStream(Read<StreamDescriptor>(args[0]));
                        break;
                    case "SlGetReceiverLocalStatus":
                        var stream = receiverStreams[args[0].Value];
                        result = new StreamLocalStatus
                        {
                            Descriptor = stream.Descriptor,
                            CommitedChunks = stream.Chunks.Values.ToDictionary(c => c.Descriptor.Offset, c => c.Descriptor),
                        };
                        break;
                    case "SlProvideChunkResendList":
                        foreach (int index in Read<List<int>>(args[1]))
                        {
                            receiverStreams[args[0].Value].Chunks.Remove(index);
                        }
                        result = null;
                        break;
                    case "SetSynchronizationState":
                        receiverStreams[args[0].Value].SynchronizationNeeded = XmlConvert.ToBoolean(args[1].Value);
                        result = null;
                        break;
                    case "SlGetChunksNeedingSend":
                        result = receiverStreams[args[0].Value].NeededChunks();
                        break;
                    case "SendChunk":
                    case "SendChunkV2":
                        TakeChunk(receiverStreams[args[0].Value], Read<StreamChunk>(args[1]));
                        result = null;
                        break;
                    default:
                        throw new InvalidOperationException("The receiver has no operation " + name);
                }
            }
            return SoapAnswer(name, result, mtom);
        }

        private StreamPostResponse PostDataStream(StreamDescriptor descriptor)
        {
            if (!receiverStreams.TryGetValue(descriptor.ID, out var stream))
            {
                stream = receiverStreams[descriptor.ID] = new ReceiverStream();
            }
            else if (stream.Chunks.Count > 0 && stream.Descriptor.ModificationTime != descriptor.ModificationTime)
            {
                // A stream whose file was replaced: the sender compares the committed chunks with its data first.
                stream.SynchronizationNeeded = true;
                ReceivedFiles.Remove(descriptor.ID);
            }
            descriptor.ChunkSize = ReceiverChunkSize;
            stream.Descriptor = descriptor;
            foreach (int beyondEnd in stream.Chunks.Keys.Where(i => (ulong)i * ReceiverChunkSize >= descriptor.Length).ToList())
            {
                stream.Chunks.Remove(beyondEnd);
            }

            ulong received = (ulong)stream.Chunks.Values.Sum(c => (long)c.Descriptor.Length);
            bool complete = descriptor.Finalized && !stream.SynchronizationNeeded && stream.NeededChunks().Count == 0;
            if (complete)
            {
                var file = new MemoryStream();
                foreach (var chunk in stream.Chunks.Values)
                {
                    file.Write(chunk.Data, 0, chunk.Data.Length);
                }
                ReceivedFiles[descriptor.ID] = file.ToArray();
            }
            return new StreamPostResponse
            {
                ResponseType = complete ? StreamPostResponseType.Complete : StreamPostResponseType.SendChunks,
                BytesReceived = received,
                BytesValidated = received,
                ChunkSize = ReceiverChunkSize,
                SenderNeedsToSynchronizeChunks = stream.SynchronizationNeeded,
            };
        }

        private void TakeChunk(ReceiverStream stream, StreamChunk chunk)
        {
            var descriptor = chunk.ChunkDescriptor;
            ulong chunkSize = stream.Descriptor.ChunkSize;
            bool placed = descriptor.Offset % chunkSize == 0 && descriptor.Offset < stream.Descriptor.Length &&
                (descriptor.Length == chunkSize || descriptor.Offset + descriptor.Length == stream.Descriptor.Length) &&
                chunk.TheData != null && chunk.TheData.Length >= descriptor.Length;
            byte[] data = placed ? chunk.TheData.Take((int)descriptor.Length).ToArray() : null;
            using (var sha = SHA512.Create())
            {
                if (!placed || descriptor.ChunkHash == null || !sha.ComputeHash(data).SequenceEqual(descriptor.ChunkHash))
                {
                    RefusedChunks++;
                    return;
                }
            }
            stream.Chunks[(int)(descriptor.Offset / chunkSize)] = new CommittedChunk { Descriptor = descriptor, Data = data };
        }

        /// <summary>The SOAP envelope of an MTOM (XOP) message, with each xop:Include replaced by its part's bytes.</summary>
        private static XElement ReadMtomEnvelope(byte[] body)
        {
            string text = Encoding.GetEncoding("ISO-8859-1").GetString(body);
            // The boundary is the first delimiter line (some clients repeat the MIME headers at the top of the body).
            int start = text.StartsWith("--") ? 0 : text.IndexOf("\r\n--", StringComparison.Ordinal) + 2;
            string delimiter = text.Substring(start, text.IndexOf("\r\n", start, StringComparison.Ordinal) - start);
            var parts = new List<(Dictionary<string, string> headers, byte[] content)>();
            int position = start + delimiter.Length + 2;
            while (true)
            {
                int end = text.IndexOf("\r\n" + delimiter, position, StringComparison.Ordinal);
                int headersEnd = text.IndexOf("\r\n\r\n", position, StringComparison.Ordinal);
                var headers = text.Substring(position, headersEnd - position).Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(h => h.Split(new[] { ':' }, 2)).ToDictionary(h => h[0].Trim(), h => h[1].Trim(), StringComparer.OrdinalIgnoreCase);
                parts.Add((headers, body.Skip(headersEnd + 4).Take(end - headersEnd - 4).ToArray()));
                position = end + 2 + delimiter.Length;
                if (text.Substring(position, 2) == "--")
                {
                    break;
                }
                position += 2;
            }

            XElement envelope = XElement.Parse(Encoding.UTF8.GetString(parts[0].content));
            foreach (var include in envelope.Descendants(XopNs + "Include").ToList())
            {
                string contentId = "<" + Uri.UnescapeDataString(include.Attribute("href").Value.Substring("cid:".Length)) + ">";
                var part = parts.First(p => p.headers.TryGetValue("Content-ID", out var id) && id == contentId);
                include.ReplaceWith(new XText(Convert.ToBase64String(part.content)));
            }
            return envelope;
        }

        private static T Read<T>(XElement element)
        {
            using (var reader = element.CreateReader())
            {
                return (T)new DataContractSerializer(typeof(T)).ReadObject(reader, verifyObjectName: false);
            }
        }

        private static StandInResponse SoapAnswer(string operation, object result, bool mtom)
        {
            var answer = new XElement(Tempuri + (operation + "Response"));
            if (result != null)
            {
                var serializer = new DataContractSerializer(result.GetType(), operation + "Result", Tempuri.NamespaceName);
                var written = new StringBuilder();
                using (var writer = XmlWriter.Create(written, new XmlWriterSettings { OmitXmlDeclaration = true }))
                {
                    serializer.WriteObject(writer, result);
                }
                answer.Add(XElement.Parse(written.ToString()));
            }
            string envelope = new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "s", Soap),
                new XElement(Soap + "Body", answer)).ToString(SaveOptions.DisableFormatting);
            if (!mtom)
            {
                return StandInResponse.Text(envelope, "text/xml; charset=utf-8");
            }
            const string boundary = "receiver-answer";
            var response = StandInResponse.Text(
                $"--{boundary}\r\nContent-ID: <answer>\r\nContent-Transfer-Encoding: 8bit\r\n" +
                $"Content-Type: application/xop+xml;charset=utf-8;type=\"text/xml\"\r\n\r\n{envelope}\r\n--{boundary}--\r\n",
                $"multipart/related; type=\"application/xop+xml\"; boundary=\"{boundary}\"; start=\"<answer>\"; start-info=\"text/xml\"");
            return response;
        }

        private class ReceiverStream
        {
            public StreamDescriptor Descriptor;
            public SortedDictionary<int, CommittedChunk> Chunks = new SortedDictionary<int, CommittedChunk>();
            public bool SynchronizationNeeded;

            /// <summary>Every chunk of the stream's length (a partial last one only once it is finalized) not yet committed.</summary>
            public List<int> NeededChunks()
            {
                ulong size = Descriptor.ChunkSize;
                int count = (int)(Descriptor.Finalized ? (Descriptor.Length + size - 1) / size : Descriptor.Length / size);
                return Enumerable.Range(0, count).Where(i => !Chunks.ContainsKey(i)).ToList();
            }
        }

        private class CommittedChunk
        {
            public StreamChunkDescriptor Descriptor;
            public byte[] Data;
        }

        // The receiver's side of the upload data contracts (what the senders' serializer writes and reads).

        [DataContract(Name = "StreamDescriptor", Namespace = NetworkNs)]
        private class StreamDescriptor
        {
            [DataMember] public uint ChunkSize;
            [DataMember] public bool Finalized;
            [DataMember] public string ID;
            [DataMember] public ulong Length;
            [DataMember] public DateTime ModificationTime;
            [DataMember] public Guid ObjectID;
            [DataMember] public bool Replaceable;
            [DataMember] public Guid SecurityGuid;
        }

        [DataContract(Name = "StreamChunkDescriptor", Namespace = NetworkNs)]
        private class StreamChunkDescriptor
        {
            [DataMember] public byte[] ChunkHash;
            [DataMember] public uint Length;
            [DataMember] public ulong Offset;
        }

        [DataContract(Name = "StreamChunk", Namespace = NetworkNs)]
        private class StreamChunk
        {
            [DataMember] public StreamChunkDescriptor ChunkDescriptor;
            [DataMember] public Guid SecurityGuid;
            [DataMember] public byte[] TheData;
        }

        [DataContract(Name = "StreamPostResponseType", Namespace = NetworkNs)]
        private enum StreamPostResponseType
        {
            [EnumMember] SendChunks,
            [EnumMember] Complete,
        }

        [DataContract(Name = "StreamPostResponse", Namespace = NetworkNs)]
        private class StreamPostResponse
        {
            [DataMember] public ulong BytesReceived;
            [DataMember] public ulong BytesValidated;
            [DataMember] public uint ChunkSize;
            [DataMember] public StreamPostResponseType ResponseType;
            [DataMember] public bool SenderNeedsToSynchronizeChunks;
        }

        [DataContract(Name = "StreamLocalStatus", Namespace = NetworkNs)]
        private class StreamLocalStatus
        {
            [DataMember] public Dictionary<ulong, StreamChunkDescriptor> CommitedChunks;
            [DataMember] public StreamDescriptor Descriptor;
        }
    }
}
