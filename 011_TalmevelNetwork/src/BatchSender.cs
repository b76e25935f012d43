/*
 * Sends a set of local files to a remote receiver in one batch and blocks until every file has
 * finished. SendAllFiles removes duplicate names and builds a BatchSender. Its constructor makes
 * one CDataSender per file, wires each sender's Success and Failure events to OnSendEnded, and
 * keeps a manual-reset handle per stream ID. It starts all senders only after they are all
 * registered. The caller then waits on the handles and throws if any file failed. The directory
 * overload walks subfolders, sending each folder as its own batch.
 */
using System;
using System.Threading;
using System.IO;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Linq;

using Talmevel.Network.WcfLib;
using Talmevel.Shared;
using Talmevel.LoggerLib;

namespace Talmevel.Network {
	public class BatchSender : SafeDisposable
	{
        /// <summary>
        /// Creates the per-file senders and holds the receiver address; it is disposed in
        /// CleanupDisposableObjects.
        /// </summary>
        private CDataSenderExecutive m_pSenderExecutive;
		/// <summary>
		/// Maps each stream ID to a handle that OnSendEnded sets when that file ends in success or
		/// failure.
		/// </summary>
		private Dictionary<string,EventWaitHandle> m_pCompletionHandles;
		private List<CDataSender> m_pSenders;
		/// <summary>
		/// Collects stream IDs whose send failed; it is written under the lock in OnSendEnded and
		/// read after all waits finish.
		/// </summary>
		private List<string> m_pFailedFiles;

        protected BatchSender(ContentStoreArguments contentStoreArguments, string receiverLocation, IEnumerable<string> arrResultFiles, string localRoot, string receiverRoot, bool shouldUseSSLForReceiver)
        {
           m_pSenderExecutive = CQueueDataSenderExecutive.CreateSender();
            m_pCompletionHandles = new Dictionary<string,EventWaitHandle>();
            m_pSenders = new List<CDataSender>();
            m_pFailedFiles = new List<string>();

            m_pSenderExecutive.SetReceiver(receiverLocation, shouldUseSSLForReceiver);

            List<CDataSender> pSenders = new List<CDataSender>();

            Logger.Log( EventDefinition.Sender_BatchSender_CreatingBatchSender, receiverLocation, localRoot, receiverRoot );

            foreach( string sResult in arrResultFiles  ) {

                string sLocalFilePath = Win32.SecurePathCombine(localRoot, sResult);
                // The stream ID is the receiver path, so "out" and "a.txt" give "out\a.txt" on
                // Windows; it is also the key of the handle dictionary.
                string sStreamID = Path.Combine(receiverRoot, sResult);

                TransferHelper tHelper = new TransferHelper( Path.GetDirectoryName( sLocalFilePath ), FileAccess.Read );

                Logger.Log( EventDefinition.Sender_BatchSender_SendingSourceFile, sLocalFilePath, sStreamID );

                using (FileStream pFile = Win32.FileOpen(sLocalFilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    // Single() throws unless exactly one entry matches the file path; its last
                    // write time becomes the remote modification time.
                    var fileInfo = Win32.GetFileSystemEntries(sLocalFilePath, "*", SearchOption.TopDirectoryOnly, StringComparison.InvariantCultureIgnoreCase, FileAttributes.Archive | FileAttributes.Normal, FileAttributes.Directory).Single();

                    StreamDescriptor pStreamDescriptor = new StreamDescriptor
                    {
                        ID = sStreamID,
                        ModificationTime = fileInfo.Win32NativeData.ftLastWriteTime.DateTimeUtc,
                        Length = (ulong)pFile.Length,
                        Finalized = true,
                        Replaceable = true,
                        SecurityGuid = Guid.NewGuid(),
                        ContentStoreArguments = (ContentStoreArgumentsWithoutPassword)contentStoreArguments
                    };
                    CDataSender pSender = m_pSenderExecutive.CreateSender( pStreamDescriptor );

                    pSenders.Add(pSender);
                    
                    // The chunk source is the TransferHelper's method, and disposal later reaches
                    // the helper through this delegate's Target.
                    pSender.AcquireChunk = tHelper.AcquireChunk;
                    pSender.Failure += OnSendEnded;
                    pSender.Success += OnSendEnded;

                    // Add throws on a repeated stream ID, so callers must pass distinct names, as
                    // SendAllFiles does.
                    m_pCompletionHandles.Add( pStreamDescriptor.ID, new EventWaitHandle(false, EventResetMode.ManualReset));
                    m_pSenders.Add( pSender );
                }
            }

            // Sending starts only after every handle is in the dictionary, so an early completion
            // can always find its own handle.
            foreach( CDataSender pSender in m_pSenders ) {
                pSender.StartSending(0, 0);
            }
		}

		protected void OnSendEnded( object o, DataSenderEventArgs ea ) {
			// Senders may raise events from different threads; the lock keeps the failed list and
			// the handle lookups serialized.
			lock(this) {
				CDataSender pSender = o as CDataSender;
				DataSenderState pState = pSender.GetCurrentState();

				switch(ea.EventCondition) {
					case DataSenderEventCondition.Failure:
                        Logger.Error("BatchSender.OnSendEnded: {0} send failed due to: {1}", pState.File.ID, pState.Fault);
                        
                        m_pFailedFiles.Add(pState.File.ID);
						m_pCompletionHandles[pState.File.ID].Set();
						break;
					case DataSenderEventCondition.Success:
                        Logger.Log(EventDefinition.Sender_BatchSender_OnSendEnded, pState.File.ID);
                        
						m_pCompletionHandles[pState.File.ID].Set();
						break;
					// Stopped sets no handle here; only Success and Failure signal completion for
					// a file.
					case DataSenderEventCondition.Stopped:
						break;
				}
			}
		}
		
        public static void SendAllFiles(ContentStoreArguments contentStoreArguments, string receiverLocation, IEnumerable<string> arrResultFiles, string localRoot, string receiverRoot, bool shouldUseSSLForReceiver) {
            // Check Preconditions
            ChkArg.IsNotNull(contentStoreArguments);
            ChkArg.IsNotNullOrEmpty(contentStoreArguments.DataContentStoreRoot);
            ChkArg.IsNotNullOrEmpty(contentStoreArguments.WebContentStoreRoot);

            // Names that differ only in case count as one file, so "A.txt" and "a.txt" are sent
            // once.
            arrResultFiles = arrResultFiles.Distinct(StringComparer.InvariantCultureIgnoreCase);

            // An empty list returns before any receiver or sender is created.
            if (false == arrResultFiles.Any()) {
                // We have nothing to do
                return;
            }

            TimeSpan cWaitTimeOut = TimeSpan.FromSeconds(30.0);

            using (BatchSender pBatchSender = new BatchSender(contentStoreArguments, receiverLocation, arrResultFiles, localRoot, receiverRoot, shouldUseSSLForReceiver)) {

                Queue<WaitHandle> pWaitHandles = new Queue<WaitHandle>(pBatchSender.m_pCompletionHandles.Count);
                foreach (WaitHandle pHandle in pBatchSender.m_pCompletionHandles.Values) {
                    pWaitHandles.Enqueue(pHandle);
                }

                // Each wait takes up to 30 seconds, and a handle that is not yet set goes to the
                // back of the queue. With handles 1,2,3 where 1 times out, the order becomes
                // 2,3,1. The loop ends only once every handle has been set.
                while (pWaitHandles.Count > 0) {
                    WaitHandle pHandle = pWaitHandles.Dequeue();
                    if (false == pHandle.WaitOne(cWaitTimeOut)) {
                        pWaitHandles.Enqueue(pHandle);
                    }
                }

                // All failures are reported together, and only after every file has ended.
                if (pBatchSender.m_pFailedFiles.Count > 0) {
                    throw new ApplicationException("Could not send " + string.Join(",", pBatchSender.m_pFailedFiles.ToArray()));
                }
            }
		}

        public static void SendAllFiles(ContentStoreArguments contentStoreArguments, string receiverLocation, string sourceDir, string receiverDir, bool shouldUseSSLForReceiver) {
            // Files ending in ".filestate" are skipped and only bare names are kept. For "src"
            // holding a.txt and a.filestate, only "a.txt" is sent.
            IEnumerable<string> fileNames = Directory.GetFiles(sourceDir).Where(sFile => !sFile.EndsWith(".filestate", StringComparison.InvariantCultureIgnoreCase)).Select(sFile => Path.GetFileName(sFile));
			SendAllFiles(contentStoreArguments, receiverLocation, fileNames, sourceDir, receiverDir, shouldUseSSLForReceiver);
            foreach (string sDir in Directory.GetDirectories(sourceDir))
            {
                // Each subfolder maps to a subfolder of the same name under receiverDir. A failing
                // batch throws and stops the remaining folders.
                SendAllFiles(contentStoreArguments, receiverLocation, sDir, Path.Combine(receiverDir, Path.GetFileName(sDir)), shouldUseSSLForReceiver);
            }
        }

        protected override void  CleanupDisposableObjects()
        {
            // The executive is disposed first; then each sender's chunk source, the
            // TransferHelper, is disposed.
            m_pSenderExecutive.Dispose();

            foreach (CDataSender pSender in m_pSenders)
            {
                ((pSender.AcquireChunk.Target) as IDisposable).Dispose();
            }
        }

        protected override void CleanupUnmanagedResources()
        {
        }
    };
}
