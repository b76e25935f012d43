namespace Talmevel.Network
{
    using Talmevel.Common;
    using System;
    using System.Collections.Concurrent;
    using System.IO;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Threading;
    using LogEvents = Talmevel.LoggerLib.EventDefinition;

    /// <summary>
    /// Reads, writes and hashes chunks of files under m_fileBasePath through one shared FileStream,
    /// reopened when the path or required access changes.
    /// </summary>
    public class TransferHelper : SafeDisposable
    {
        private string m_fileBasePath;
        private readonly ReaderWriterLockSlim m_fileLock = new ReaderWriterLockSlim();
        private FileAccess m_FileAccess;
        
        private const int MaximumExceptionsLoggedPerStream = 100;
        private ConcurrentDictionary<string, int> m_streamsExceptionCount = new ConcurrentDictionary<string, int>(StringComparer.InvariantCultureIgnoreCase);

        // We are refactoring this class to be agnostic to the means of transport, that is whether the stream is being uploaded or downloaded.
        // We introduce here a read/write lock to help alleviate threading contention between the two directions of stream transport.
        public ReaderWriterLockSlim FileLock
        {
            get { return m_fileLock; }
        }

        public TransferHelper(string fileBasePath, FileAccess fileAccess = FileAccess.ReadWrite)
        {
            m_fileBasePath = fileBasePath;
            this.m_FileAccess = fileAccess;
        }

        public FileStream FileStream { get; private set; }

        public FileAccess FileAccess
        {
            get
            {
                return m_FileAccess;
            }
            set
            {
                // Only Read and ReadWrite are accepted; any other value throws and leaves the
                // current mode unchanged.
                if (value == FileAccess.Read || value == FileAccess.ReadWrite)
                {
                    m_FileAccess = value;
                }
                else
                {
                    throw new InvalidOperationException();
                }
            }
        }

        public void CloseFileStream()
        {
            if(this.FileStream != null)
            {
                this.FileStream.Dispose();
                this.FileStream = null;
            }
        }

        /// <summary>
        /// Reuses the open stream only for the same path, when readable, and when writable if
        /// ReadWrite is set. Read mode needs an existing file and lets others write; ReadWrite
        /// creates a missing file and lets others only read.
        /// </summary>
        public void OpenFileStream(string filePath)
        {
            if (this.FileStream != null)
            {
                if (this.FileStream.Name != filePath)
                {
                    this.CloseFileStream();
                }
                else if (!this.FileStream.CanRead)
                {
                    this.CloseFileStream();
                }
                else if (!this.FileStream.CanWrite && this.FileAccess == FileAccess.ReadWrite)
                {
                    this.CloseFileStream();
                }
            }

            if (this.FileStream == null)
            {
                if (FileAccess == FileAccess.Read)
                {
                    this.FileStream = File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                }
                else
                {
                    this.FileStream = File.Open(filePath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.Read);
                }
            }
        }

        /// <summary>
        /// Checks if the number of times we logged the same exception for the stream has exceeded
        /// the threshold and only logs the exception if it hasn't.
        /// </summary>
        ///
        /// <param name="descriptorId">Descriptor ID for a stream</param>
        public void LogStreamFailureWithCutoff(string descriptorId, Action LogError)
        {
            // Count k is read before incrementing: calls 1 to 99 log the error, call 99 also logs
            // the cutoff notice, and from call 100 on nothing is logged.
            int currentCount = m_streamsExceptionCount.GetOrAdd(descriptorId, 1);
            if (currentCount < MaximumExceptionsLoggedPerStream)
            {
                LogError();
            }

            if (currentCount == MaximumExceptionsLoggedPerStream - 1)
            {
                Talmevel.LoggerLib.Logger.LogSafe(LogEvents.TransferHelper_TooManyChunkFailures, descriptorId);
            }

            // either way, we increment the count
            m_streamsExceptionCount.AddOrUpdate(descriptorId, 1, (k, v) => v + 1);
        }

        /// <summary>
        /// Static variant: opens its own stream per call, takes no lock and uses filePath as given;
        /// a missing file is created empty.
        /// </summary>
        public static StreamChunk GetStreamChunkWithTempFileStream(StreamDescriptor streamDescriptor, StreamChunkDescriptor chunkDescriptor, string filePath)
        {
            ChkArg.IsNotNull(streamDescriptor, "streamDescriptor");
            ChkArg.IsNotNull(chunkDescriptor, "chunkDescriptor");
            ChkArg.IsNotNullOrWhiteSpace(filePath, "filePath");

            StreamChunk chunkToReturn = null;

            try
            {
                using (var tempFileStream = File.Open(filePath, FileMode.OpenOrCreate, FileAccess.Read, FileShare.ReadWrite))
                {
                    chunkToReturn = GetStreamChunkInternal(streamDescriptor, chunkDescriptor, tempFileStream);
                }
            }
            catch (Exception exception)
            {
                // Only failures inside the try are wrapped; argument checks above throw directly.
                throw new AcquireChunkException(exception);
            }

            return chunkToReturn;
        }

        /// <param name="streamDescriptor">Descriptor for the stream being uploaded.</param>
        /// <param name="chunkDescriptor">Descriptor for the piece of the stream being uploaded.</param>
        /// <param name="fileName">File name of the file we are writing to.</param>
        public StreamChunk GetStreamChunk(StreamDescriptor streamDescriptor, StreamChunkDescriptor chunkDescriptor, string fileName)
        {
            ChkArg.IsNotNull(streamDescriptor, "streamDescriptor");
            ChkArg.IsNotNull(chunkDescriptor, "chunkDescriptor");

            string securedFilePath = Win32.SecurePathCombine(m_fileBasePath, fileName);

            StreamChunk chunkToReturn = null;

            // The write lock keeps TryCommitChunk and other readers from seeking the shared stream
            // while this read runs.
            this.FileLock.EnterWriteLock();
            try
            {
                this.OpenFileStream(securedFilePath);
                chunkToReturn = GetStreamChunkInternal(streamDescriptor, chunkDescriptor, this.FileStream);
            }
            catch (Exception exception)
            {
                // Logging is capped per stream ID, but the exception is always rethrown.
                this.LogStreamFailureWithCutoff(streamDescriptor.ID, () =>
                {
                    Talmevel.LoggerLib.Logger.Log(LogEvents.TransferHelper_DefaultChunkAcquirer_UnhandledException, exception, streamDescriptor.ID, streamDescriptor.ObjectID, chunkDescriptor.Offset, chunkDescriptor.Length);
                });
                throw new AcquireChunkException(exception);
            }
            finally
            {
                this.FileLock.ExitWriteLock();
            }

            return chunkToReturn;
        }

        /// <summary>
        /// Returns null when the offset is at or past the file end, or when fewer bytes arrive than
        /// expected; otherwise returns the chunk clipped to the file end with a fresh SHA-512 hash.
        /// </summary>
        private static StreamChunk GetStreamChunkInternal(StreamDescriptor streamDescriptor, StreamChunkDescriptor chunkDescriptor, FileStream fileStream)
        {
            StreamChunk chunkToReturn = null;

            int originalChunkLength = -1;
            // An empty finalized file with offset 0 yields a zero-length chunk holding the hash of
            // no bytes.
            if (chunkDescriptor.Offset < (ulong)fileStream.Length || (fileStream.Length == 0 && streamDescriptor.Finalized))
            {
                // Here's an example of how the following calculations work.
                // Offset = 0
                // Length = 100
                // fileStream.Length = 1000
                // remainingLength = 1000
                // length = 100
                // So this means that the offset is at the start of the file, that there is sufficient data in the file
                // to cover a 100-byte-long chunk, and that because 1000 > 100 & (uint)remainingLength > 100, 100 is the correct length, 
                // so that this chunk won't include data past the end of the chunk.
                // 
                // Now here's an example of a case where we should compute a chunk with a length < Chunk.Length.
                // Offset = 0
                // Length = 100
                // fileStream.Length = 50
                // remainingLength = 50
                // length = 50
                // So, the offset is at the start of the file, there is not sufficient data in the file to cover a 100-byte-long chunk,
                // because we're trying to get the chunk at the end of the file, so we can't read 100 bytes and if we were to try to, any zeroes
                // we read would throw off the chunk hash.  Instead, return a chunk with 50 bytes in it, because that's the correct length.
                ulong remainingLength = (ulong)fileStream.Length - chunkDescriptor.Offset;
                // Example away from the start: offset 900, length 200, file 1000 gives
                // remainingLength 100, so 100 bytes are read.
                originalChunkLength = remainingLength < chunkDescriptor.Length ? (int)remainingLength : (int)chunkDescriptor.Length;

                fileStream.Seek((long)chunkDescriptor.Offset, SeekOrigin.Begin);
                chunkToReturn = new StreamChunk(originalChunkLength);
                chunkToReturn.ChunkDescriptor.Offset = chunkDescriptor.Offset;

                int numGot = 0;
                int numLeft = originalChunkLength;
                int numTotal = 0;

                // Read may return fewer bytes than asked, so loop until the buffer is full or Read
                // returns 0.
                do
                {
                    numGot = fileStream.Read(chunkToReturn.TheData, numTotal, numLeft);
                    numTotal += numGot;
                    numLeft -= numGot;
                } while (numGot > 0 && numLeft > 0);
                
                // Records the bytes actually read; the check below compares this to the expected
                // count.
                chunkToReturn.ChunkDescriptor.Length = (uint)numTotal;
            }
            else
            {
                Talmevel.LoggerLib.Logger.Log(LogEvents.TransferHelper_DefaultChunkAcquirer_UnableToAcquireChunk, streamDescriptor.ID, streamDescriptor.ObjectID, streamDescriptor.Finalized, chunkDescriptor.Offset, chunkDescriptor.Length, fileStream.Length);
            }

            // If we couldn't read the whole chunk-size from the file, then we'll need to generate
            // a new chunk hash for the chunk we return.  Since this leads to some inefficiency
            // in the upload process, we only want to do this in the case where we need to--that
            // is, where we couldn't read the whole chunk.
            if (null != chunkToReturn)
            {
                // A short read, for example when the file shrank after its length was taken,
                // returns null instead of partial data.
                if ((int)chunkToReturn.ChunkDescriptor.Length != originalChunkLength)
                {
                    uint? chunkDescriptorLength = null;
                    if (null != chunkToReturn.ChunkDescriptor)
                    {
                        chunkDescriptorLength = chunkToReturn.ChunkDescriptor.Length;
                    }

                    chunkToReturn = null;

                    Talmevel.LoggerLib.Logger.Log(LogEvents.TransferHelper_DefaultChunkAcquirer_UnexpectedReadLength, streamDescriptor.ID, streamDescriptor.ObjectID, chunkDescriptor.Offset, chunkDescriptor.Length, fileStream.Length, chunkDescriptorLength, originalChunkLength);
                }
                else
                {
                    // The hash covers exactly the bytes read, never unused buffer space.
                    using (SHA512CryptoServiceProvider sha = new SHA512CryptoServiceProvider())
                    {
                        sha.Initialize();
                        chunkToReturn.ChunkDescriptor.ChunkHash = sha.ComputeHash(chunkToReturn.TheData, 0, (int)chunkToReturn.ChunkDescriptor.Length);
                    }
                }
            }

            return chunkToReturn;
        }

        /// <summary>
        /// This method obtains the specified chunk from the file and returns a boolean indicating whether or not the hash of that chunk matches the expected one.
        /// </summary>
        /// <param name="streamDescriptor">Contains information about the stream being uploaded.</param>
        /// <param name="chunkDescriptor">Contains information about the chunk we're trying to get.</param>
        /// <param name="fileName">Name of the file we're reading from.</param>
        /// <returns>True if the chunk's hash matches what we expect it to be; false otherwise.</returns>
        public bool ValidateChunk(StreamDescriptor streamDescriptor, StreamChunkDescriptor chunkDescriptor, string fileName)
        {
            ChkArg.IsNotNull(streamDescriptor, "streamDescriptor");
            ChkArg.IsNotNull(chunkDescriptor, "chunkDescriptor");

            bool hashMatches = false;

            // Here we shouldn't be bounded by the MaxChunkSize; we're only asked for the chunks recorded in the database, and these can be of any size.
            StreamChunk chunk = GetStreamChunk(streamDescriptor, chunkDescriptor, fileName);

            if (null != chunk)
            {
                // Byte-by-byte hash comparison. An out-of-range chunk gives false, but I/O
                // failures arrive as AcquireChunkException from GetStreamChunk.
                hashMatches = chunkDescriptor.ChunkHash.SequenceEqual(chunk.ChunkDescriptor.ChunkHash);

                if (!hashMatches)
                {
                    // Both hashes are logged as comma-separated decimal byte values.
                    Talmevel.LoggerLib.Logger.Log(LogEvents.TransferHelper_DefaultChunkValidator_HashMismatch, streamDescriptor.ID, streamDescriptor.ObjectID, chunkDescriptor.Offset, chunkDescriptor.Length, string.Join(",", chunkDescriptor.ChunkHash.Select(b => b.ToString()).ToArray()), string.Join(",", chunk.ChunkDescriptor.ChunkHash.Select(b => b.ToString()).ToArray()));
                }
            }
            else
            {
                Talmevel.LoggerLib.Logger.Log(LogEvents.TransferHelper_DefaultChunkValidator_NullChunk, streamDescriptor.ID, streamDescriptor.ObjectID, chunkDescriptor.Offset, chunkDescriptor.Length);
            }

            return hashMatches;
        }

        /// <summary>
        /// Commits the specified chunk to the specified file.
        /// </summary>
        /// <param name="fileName">The name of the file to commit the chunk to.</param>
        public bool TryCommitChunk(StreamDescriptor streamDescriptor, StreamChunk chunkToCommit, string fileName)
        {
            ChkArg.IsNotNull(streamDescriptor, "streamDescriptor");
            ChkArg.IsNotNull(chunkToCommit, "chunkToCommit");
            ChkArg.IsNotNull(chunkToCommit.ChunkDescriptor, "ChunkDescriptor");
            ChkArg.IsNotNullOrWhiteSpace(fileName, "fileName");

            bool bRetVal = false;

            try
            {
                string securedFilePath = Win32.SecurePathCombine(m_fileBasePath, fileName);
                string directoryName = Path.GetDirectoryName(securedFilePath);

                // Readers share this FileStream, so the write lock keeps them from moving its
                // position between Seek and Write.
                this.FileLock.EnterWriteLock();
                try
                {
                    if (!Directory.Exists(directoryName))
                    {
                        Directory.CreateDirectory(directoryName);
                    }

                    this.OpenFileStream(securedFilePath);

                    // Seeking past the current end and writing extends the file.
                    FileStream.Seek((Int64)chunkToCommit.ChunkDescriptor.Offset, SeekOrigin.Begin);
                    FileStream.Write(chunkToCommit.TheData, 0, (int)chunkToCommit.ChunkDescriptor.Length);
                }
                finally
                {
                    this.FileLock.ExitWriteLock();
                }



                // Runs after the lock is released and only when the caller gave no hash; a
                // supplied hash is kept as-is.
                if (chunkToCommit.ChunkDescriptor.ChunkHash == null)
                {
                    using (SHA512CryptoServiceProvider sha = new SHA512CryptoServiceProvider())
                    {
                        sha.Initialize();
                        chunkToCommit.ChunkDescriptor.ChunkHash = sha.ComputeHash(chunkToCommit.TheData, 0, (int)chunkToCommit.ChunkDescriptor.Length);
                    }
                }
                bRetVal = true;
            }
            catch (Exception ex)
            {
                // Failures inside the try are logged and reported as false rather than thrown; the
                // argument checks above still throw.
                Talmevel.LoggerLib.Logger.LogSafe(LogEvents.TransferHelper_ChunkCommiter_Exception, streamDescriptor.ID, chunkToCommit.ChunkDescriptor.Offset, fileName, ex);
                bRetVal = false;
            }

            return bRetVal;
        }


        /// <summary>
        /// Gets the length of the stream being written to <paramref name="fileName"/>.
        /// </summary>
        /// <param name="streamDescriptor">Describes the stream whose length is being requested.</param>
        /// <param name="fileName">Name of the file this stream is being written to.</param>
        /// <returns>Number of bytes the specified stream has written to the specified file.</returns>
        public ulong GetStreamLength(StreamDescriptor streamDescriptor, string fileName)
        {
            ulong retVal;
            string securedFilePath = Win32.SecurePathCombine(m_fileBasePath, fileName);

            this.FileLock.EnterWriteLock();
            try
            {
                // In ReadWrite mode a missing file is created here, so its length reads as 0
                // rather than failing.
                this.OpenFileStream(securedFilePath);
                retVal = (ulong)FileStream.Length;
            }
            catch (Exception ex)
            {
                Talmevel.LoggerLib.Logger.Log(LogEvents.TransferHelper_StreamLengthDelegate_Exception, ex, typeof(TransferHelper));
                throw new AcquireChunkException(ex);
            }
            finally
            {
                this.FileLock.ExitWriteLock();
            }

            return retVal;
        }

        /// <summary>
        /// A sender's AcquireChunkDelegate: the chunk of the file under the base path that the stream's ID ends in.
        /// </summary>
        public StreamChunk AcquireChunk(StreamDescriptor streamDescriptor, StreamChunkDescriptor chunkDescriptor)
        {
            return GetStreamChunk(streamDescriptor, chunkDescriptor, Path.GetFileName(streamDescriptor.ID));
        }

        /// <summary>
        /// A sender's GetCurrentStreamLengthDelegate, for the same file as AcquireChunk.
        /// </summary>
        public ulong DefaultStreamLengthDelegate(StreamDescriptor streamDescriptor)
        {
            return GetStreamLength(streamDescriptor, Path.GetFileName(streamDescriptor.ID));
        }

        /// <summary> Called only in the event that Dispose has been explicitly called </summary>
        protected override void CleanupDisposableObjects()
        {
            // Closes the stream before disposing the lock, so nothing afterwards may enter the
            // lock.
            CloseFileStream();

            if (null != m_fileLock)
            {
                m_fileLock.Dispose();
            }
        }

        /// <summary> Called in the event that Dispose has not been explicitly called  </summary>
        protected override void CleanupUnmanagedResources()
        {
        }
    }
}
