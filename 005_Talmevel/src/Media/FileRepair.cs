using System;
using System.Threading;

using Talmevel.Shared;
using HResult = Talmevel.Common.Win32.API.HResult;
using Talmevel.Shared.Helpers;
using Talmevel.LoggerLib;
using Talmevel.Media.Types;
using ASFCHOPLib;

namespace Talmevel.Media
{
    /// <summary>
    /// Class that manages repairing MediaFiles that could not be loaded directly using DexterLib.
    /// </summary>
    public class FileRepairer : SafeDisposable
    {
        // dependencies
        private ASFChopperClass asfChopper;
        private ScratchSpace scratchSpace;

        // fields
        private String inputFile;
        private String outputFile;

        /// <summary>
        /// Supported and recognized file types for repair.
        /// </summary>
        public static readonly string[] SupportedFileTypes =
        {
            ".wmv", ".wma", ".asf", ".avi"
        };

        public static readonly string[] SSFExtensions =
        {
            ".ismv", ".isma", ".ism", ".ismc"
        };
        
        /// <summary>
        /// Asf file extentions to look for when later checking fo status of the outpufile
        /// </summary>
        private static readonly string[] asfExtensions =
        {
            ".wmv", ".wma", ".asf", ".avi"
        };

        /// <summary>
        /// Triggered when the repair job completes or fails.
        /// </summary>
        public ManualResetEvent CompleteOrFailed;

        private void OnCompleteOrFailed(FileRepairState stateToSet)
        {
            // The first outcome wins. Once the event is set, later calls return without touching
            // State, so a Cancel that comes after a successful finish leaves State as Complete.
            if (CompleteOrFailed.WaitOne(0))
            {
                return;
            }

            // State is assigned before the event is set, so a thread woken by CompleteOrFailed
            // reads the final state.
            State = stateToSet;
            CompleteOrFailed.Set();
        }

        /// <summary>
        /// Progress information. From 0 to 1.
        /// </summary>
        public double Progress { get; set; }

        /// <summary>
        /// Current State of this FileRepairer.
        /// </summary>
        public FileRepairState State { get; set; }

        /// <summary>
        /// Cancel the active FileRepairer, if it's active. Resets the state and doing nothing if it's not active.
        /// </summary>
        public void Cancel()
        {
            // Stopping the chopper and recording the failure happen under one lock, so two Cancel
            // calls cannot interleave.
            lock (this)
            {
                if (asfChopper != null)
                {
                    asfChopper.Stop();
                }

                // This runs even when no chopper exists, so cancelling an idle repairer still
                // marks it Failure and signals the event.
                OnCompleteOrFailed(FileRepairState.Failure);
            }
        }

        int asfChopper_Finished(int hr)
        {
            // Failure is the default, so both a failing HRESULT and an exception during the move
            // end in Failure.
            FileRepairState newState = FileRepairState.Failure;

            try
            {
                // Only on success is the repaired output moved over the input, with overwrite set.
                // On failure the input file is left as it was.
                if (HResult.Succeeded(hr))
                {
                    // move the newly repaired file into place
                    Win32.MovePath(outputFile, inputFile, true);

                    // Complete is set only after the move returns, so a move that throws leaves
                    // the state as Failure.
                    newState = FileRepairState.Complete;
                }
                else
                {
                    Logger.Error("asfchop returned HRESULT {0:X} for file {1}", hr, inputFile);
                }

            }
            catch( Exception ex )
            {
                Logger.Error(ex, "failed to move {0} to {1} after file repair.", outputFile, inputFile);
            }

            // This is signalled on every path, including after a logged exception, so waiters on
            // CompleteOrFailed are always released.
            OnCompleteOrFailed(newState);

            // The chopper's HRESULT is passed back unchanged.
            return hr;
        }

        int asfChopper_Progress(int percent)
        {
            // This turns a 0–100 percent into the 0–1 range of Progress. For example, 45 gives
            // 0.45.
            Progress = percent / 100.0;
            return percent;
        }

        protected override void CleanupUnmanagedResources()
        {
            LanguageHelpers.SafeReleaseComObject(ref asfChopper);
        }

        protected override void CleanupDisposableObjects()
        {
            LanguageHelpers.SafeDispose(scratchSpace);
        }

        #region Constructor/Destructor

        /// <summary>
        /// Create a new FileRepairer
        /// </summary>
        public FileRepairer()
        {
            String tempDir = "FileRepairer";

            // Repair output is written in this scratch area. It is disposed together with the
            // repairer.
            scratchSpace = new ScratchSpace(tempDir);

            // The event starts unsignaled and is set once by OnCompleteOrFailed.
            CompleteOrFailed = new ManualResetEvent(false);
        }

        #endregion
    }

    public enum FileRepairState
    {
        NotStarted,
        Running,
        Complete,
        Failure
    }
}
