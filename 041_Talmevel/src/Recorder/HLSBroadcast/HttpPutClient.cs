using System;
using System.IO;
using System.Net;
using System.Diagnostics;
using System.Threading;

namespace Talmevel.Recorder.HLSBroadcast
{
    /// <summary>
    /// Makes HTTP PUT requests. Exposes a synchronous interface
    /// </summary>
    class HttpPutClient
    {
        /// <summary>
        /// Default block size for copying to network stream
        /// </summary>
        private int networkStreamWriteBlockSize;

        /// <summary>
        /// Wrapper around HTTP requests and responses
        /// </summary>
        private HttpWebRequest request;

        /// <summary>
        /// Input data that we are uploading
        /// </summary>
        private MemoryStream dataStream;

        /// <summary>
        /// An exception thrown by another thread
        /// </summary>
        private Exception innerException;

        /// <summary>
        /// Protects method entrance so only one thread can be in there at a time
        /// </summary>
        private object methodLock = new object();

        /// <summary>
        /// Signals worker thread completion of writing the request
        /// </summary>
        private ManualResetEvent completeWriteRequest = new ManualResetEvent(true);

        /// <summary>
        /// Signals worker thread completion of reading the response
        /// </summary>
        private ManualResetEvent completeReadResponse = new ManualResetEvent(true);

        // don't allow default constructor
        private HttpPutClient() { }
        /// <summary>
        /// Constructor
        /// </summary>
        public HttpPutClient(int networkStreamWriteBlockSize)
        {
            this.networkStreamWriteBlockSize = networkStreamWriteBlockSize;
        }

        /// <summary>
        /// Upload method is synchronous, but actually copies data in another thread
        /// so it can honor a timeout
        /// </summary>
        /// <param name="address">URL to upload to</param>
        /// <param name="authCookie">Cookie with authorization to add</param>
        /// <param name="data">Data to set as the body of the PUT</param>
        /// <param name="timeout">Timeout to wait before aborting request</param>
        public void UploadData(string address, Cookie authCookie, byte[] data, TimeSpan timeout)
        {
            // The stopwatch starts before the lock is taken, so the single timeout covers both the
            // write phase and the read phase together; each wait gets only what is left of it.
            Stopwatch ellapsed = Stopwatch.StartNew();

            // A zero wait means a second caller fails at once instead of queueing behind an upload
            // that may run for the whole timeout.
            if (!System.Threading.Monitor.TryEnter(methodLock, 0))
            {
                throw new NotSupportedException("PutData may not be called by multiple threads at the same time.");
            }

            try
            {
                // Both events stay reset while a worker callback is still running; after a timeout
                // the aborted worker may not have signalled yet, and starting another request
                // would let it overwrite request, dataStream and innerException.
                if (!completeReadResponse.WaitOne(0) || !completeWriteRequest.WaitOne(0))
                {
                    throw new ApplicationException("Worker of previous call has not completed.");
                }

                // Some status variables for these worker threads
                completeWriteRequest.Reset();
                completeReadResponse.Reset();
                // Cleared before any worker starts so that an error from the previous call is not
                // thrown again by this one.
                innerException = null;

                // Setup request
                request = WebRequest.Create(address) as HttpWebRequest;
                // ContentLength is also how far WriteRequest copies, so it must equal the data
                // length.
                request.ContentLength = data.Length;
                request.KeepAlive = false;
                request.Method = "PUT";
                // Assigning null leaves no Content-Type value on the request.
                request.ContentType = null; //APP-2326
                if (authCookie != null)
                {
                    request.CookieContainer = new CookieContainer();
                    request.CookieContainer.Add(authCookie);
                }

                // Setup data to send
                dataStream = new MemoryStream(data);

                // Start worker to write request to network stream
                request.BeginGetRequestStream(new AsyncCallback(WriteRequest), null);
                // If the write phase used up the whole timeout, the difference is negative and
                // WaitOne throws ArgumentOutOfRangeException unless it is exactly -1 ms, which
                // waits forever.
                if (completeWriteRequest.WaitOne(timeout - ellapsed.Elapsed))
                {
                    // if an exception was thrown by the worked, rethrow it to the caller
                    if (innerException != null)
                    {
                        // The worker caught this exception on another thread; throwing it again
                        // here resets its stack trace.
                        throw innerException;
                    }
                }
                else // request did not complete before timeout
                {
                    // Abort makes the pending callback end with an exception, which then sets the
                    // event, so the next call is not refused forever.
                    request.Abort();
                    throw new WebException("HttpPutClient did not complete writing request before timeout: " + timeout.ToString(), WebExceptionStatus.Timeout);                    
                }

                // Start worker to read response...
                request.BeginGetResponse(new AsyncCallback(ReadResponse), null);
                // Only the time left after the write phase, e.g. a 10 s timeout with 7 s spent
                // writing leaves 3 s for the response.
                if (completeReadResponse.WaitOne(timeout - ellapsed.Elapsed))
                {
                    // if an exception was thrown by the worked, rethrow it to the caller
                    if (innerException != null)
                    {
                        throw innerException;
                    }
                }
                else // request did not complete before timeout
                {
                    request.Abort();
                    throw new WebException("HttpPutClient did not complete reading response before timeout: " + timeout.ToString(), WebExceptionStatus.Timeout);
                }
            }
            finally
            {
                // Released in finally so that a throw or timeout never leaves the client locked
                // for every later call.
                Monitor.Exit(methodLock);
            }
        }

        /// <summary>
        /// Write request stream block by block so we can detect a timeout
        /// </summary>
        /// <param name="asyncResult"></param>
        private void WriteRequest(IAsyncResult asyncResult)
        {
            try
            {
                // Runs on a thread-pool thread; every outcome must reach the Set below or
                // UploadData waits out its timeout.
                using (System.IO.Stream requestStream = request.EndGetRequestStream(asyncResult))
                {
                    long remainingToWrite = request.ContentLength;
                    while (remainingToWrite > 0)
                    {
                        // For example, 100000 bytes with a block size of 32768 takes four passes
                        // (3 x 32768 + 1696).
                        long writeSize = Math.Min(remainingToWrite, networkStreamWriteBlockSize);
                        dataStream.CopyTo(requestStream, (int)writeSize);
                        remainingToWrite -= writeSize;
                    }
                }
            }
            catch (Exception e)
            {
                // Handed to UploadData, which throws it on the caller's thread after the event is
                // set.
                innerException = e;
            }
            // Set outside the try so the waiting caller is released on success and on failure
            // alike.
            completeWriteRequest.Set();
        }

        /// <summary>
        /// Handles response on worker thread
        /// </summary>
        /// <param name="asynchronousResult"></param>
        private void ReadResponse(IAsyncResult asynchronousResult)
        {
            try
            {
                using (HttpWebResponse response = request.EndGetResponse(asynchronousResult) as HttpWebResponse)
                {
                    // EndGetResponse normally throws a WebException for error status codes itself,
                    // so this check covers a response that arrives without one.
                    if ((int)response.StatusCode >= 400)
                    {
                        // Return a structured message in an exception if the response (which must have been read) has an error status code
                        innerException = new WebException("Error response", null, WebExceptionStatus.Success, response);
                    }
                }
            }
            catch (Exception e)
            {
                innerException = e;
            }
            completeReadResponse.Set();
        }
    }
}
