/*
 * Extension helpers over an async content store that find media files by trying configured
 * extensions, copy folders to a local path or to another store, and filter out ignorable or
 * undersized objects. The Find methods all go through FindFileByExtensionAsync, which walks an
 * extension list in order. For each extension it either probes for an exact key or, for
 * bitrate-decorated types, lists sibling objects and picks the highest-bitrate name. The extension
 * lists are read from settings once, when the type is initialised, so settings changes after first
 * use are not seen. The copy to another store runs every object concurrently, tallies counters
 * with Interlocked, and logs one summary at the end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Talmevel.Common;
using Talmevel.Common.Helpers;
using Talmevel.Log.Application;
using Talmevel.Settings;
using Talmevel.Shared.Helpers;
using Talmevel.Shared.Locations;
using Talmevel.Storage.ContentStore.Common;

namespace Talmevel.Storage.ContentStore.Async
{
   public static class AsyncContentStoreExtensionMethods
   {
       /// <summary>
       /// Comma-separated setting split into an array; order matters because
       /// FindFileByExtensionAsync returns the first extension that matches.
       /// </summary>
       private static string[] ValidBackendVideoExtensions { get; } = StringHelpers.CommaSplit(SettingsProvider<ContentStore.Common.Settings>.Default.ValidVideoBackendTypes);

      private static string[] ValidBackendAudioExtensions { get; } = StringHelpers.CommaSplit(SettingsProvider<ContentStore.Common.Settings>.Default.ValidBackendAudioFileTypes);

      private static string[] ValidTranscriptionAudioExtensions { get; } = StringHelpers.CommaSplit(SettingsProvider<ContentStore.Common.Settings>.Default.ValidTranscriptionAudioFileTypes);

      /// <summary>
      /// An extension is treated as bitrate-decorated only if its lower-cased form appears here, so
      /// entries must be lower case to match. Such files are found by scanning sibling objects
      /// rather than by probing an exact key.
      /// </summary>
      private static string[] BitrateDecoratedFileTypes { get; } = StringHelpers.CommaSplit(SettingsProvider<ContentStore.Common.Settings>.Default.BitrateDecoratedFileTypes);

      /// <summary>
      /// These are suffixes rather than strict extensions: a key ending in Thumbs.db is matched by
      /// EndsWith just as one ending in .partial is.
      /// </summary>
      private static IEnumerable<string> DefaultIgnorableExtensions { get; } = new [] { ".partial", "Thumbs.db" };

      public static bool IsIgnorableObject(string objectKey)
      {
         return AsyncContentStoreExtensionMethods.IsIgnorableObject(objectKey, null);
      }

      public static bool IsIgnorableObject(string objectKey, IEnumerable<string> ignorableExtensions)
      {
         // A null list counts as empty, and the defaults are added in every case. Matching is a
         // case-insensitive suffix test, so with an extra ".tmp", both "a/b.TMP" and "x.partial"
         // are ignorable but "a.partial.mp4" is not.
         return (ignorableExtensions ?? new string[0]).Concat(DefaultIgnorableExtensions).Any(ext => objectKey.EndsWith(ext, StringComparison.InvariantCultureIgnoreCase));
      }

      public static bool IsIgnorableObject(this ObjectInfo objectInfo)
      {
         return AsyncContentStoreExtensionMethods.IsIgnorableObject(objectInfo.ObjectKey, null);
      }

      public static bool IsIgnorableObject(this ObjectInfo objectInfo, IEnumerable<string> ignorableExtensions)
      {
         return AsyncContentStoreExtensionMethods.IsIgnorableObject(objectInfo.ObjectKey, ignorableExtensions);
      }

      /// <summary>
      /// True only for .panra or .panrv objects strictly shorter than the limit. With a limit of
      /// 1024, a 1000-byte "x.panra" is tiny, a 1024-byte one is not, and an object with any other
      /// extension is never tiny.
      /// </summary>
      public static bool IsTinyPanrFile(this ObjectInfo objectInfo, long minPanrFileSize)
      {
         return (objectInfo.Length < minPanrFileSize) && (objectInfo.ObjectKey.EndsWith(".panra", StringComparison.InvariantCultureIgnoreCase) ||
                objectInfo.ObjectKey.EndsWith(".panrv", StringComparison.InvariantCultureIgnoreCase));
      }

       /// <summary>
       /// Lists the parent folder non-recursively and keeps objects whose names start with the file
       /// stem and are not tiny panr files. FileHelpers then picks the max-bitrate name for the
       /// extension. Returns that key with alternate separators turned into the platform's primary
       /// separator, or null when nothing is chosen.
       /// </summary>
       private static async Task<string> FindMaxBitrateMBRStreamAsync(IAsyncContentStore contentStore, string qualifiedPath, string extension, long minPanrFileSize, CancellationToken cancellationToken)
       {
           qualifiedPath = FileLocations.ConditionUrlStem(qualifiedPath);

           var directoryName = Path.GetDirectoryName(qualifiedPath);
           var filename = Path.GetFileName(qualifiedPath);

           // This is a prefix match, so a stem of "clip" keeps both "clip_800.mp4" and
           // "clipboard.mp4"; choosing among them is left to FindMaxBitrateFilename.
           var enumerateFiles = ((await contentStore.EnumerateSubFolderAsync(directoryName, false, false, cancellationToken).ConfigureAwait(false))
               .Where(objectInfo => Path.GetFileName(objectInfo.ObjectKey).StartsWith(filename, StringComparison.InvariantCultureIgnoreCase) && !IsTinyPanrFile(objectInfo, minPanrFileSize )));

           string strBestFile = FileHelpers.FindMaxBitrateFilename(enumerateFiles.Select(info => info.ObjectKey), extension);

           // Maps the chosen name back to its ObjectInfo by exact, case-sensitive key equality; a
           // null or unmatched name leads to the null return below.
           var bestFileInfo = enumerateFiles.FirstOrDefault(info => info.ObjectKey.Equals(strBestFile));

           if (bestFileInfo != null)
           {
               return bestFileInfo.ObjectKey.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);
           }
               
           return null;                     
       }

      /// <summary>
      /// Tries the exact key first, then the configured video extensions appended to it. Throws
      /// FileNotFoundException instead of returning an empty result when neither finds a file.
      /// </summary>
      public static async Task<string> FindVideoFileAsync(this IAsyncContentStore contentStore, string qualifiedPath, long minPanrFileSize, CancellationToken cancellationToken)
      {
         var validFilePath = "";
            
         if (await contentStore.FileExistsAsync(qualifiedPath, cancellationToken).ConfigureAwait(false))
         {
            validFilePath = qualifiedPath;
         }
         else if(!qualifiedPath.EndsWith("AUDIO", StringComparison.CurrentCultureIgnoreCase)) //don't try to find video files that are already marked as audio
         {
            validFilePath = await contentStore.FindFileByExtensionAsync(qualifiedPath, ValidBackendVideoExtensions, minPanrFileSize, cancellationToken).ConfigureAwait(false);
         }

         if (!string.IsNullOrEmpty(validFilePath))
         {
            return validFilePath;
         }

         throw new FileNotFoundException("Could not find a video file matching " + qualifiedPath);
      }

      /// <summary>
      /// Searches the backend audio extensions without first probing the exact key, and throws when
      /// nothing matches.
      /// </summary>
      public static async Task<string> FindAudioFileAsync(this IAsyncContentStore contentStore, string qualifiedPath, long minPanrFileSize, CancellationToken cancellationToken)
      {
         var validAudioFile = await contentStore.FindFileByExtensionAsync(qualifiedPath, ValidBackendAudioExtensions, minPanrFileSize, cancellationToken).ConfigureAwait(false);

         if (String.IsNullOrEmpty(validAudioFile))
         {
            throw new FileNotFoundException("Could not find an audio file matching " + qualifiedPath);
         }

         return validAudioFile;
      }

      /// <summary>
      /// Tries the paths in array order with the transcription extensions. A size floor of 0
      /// rejects no panr file of non-negative length. Unlike the other Find methods it does not
      /// throw: it returns the first hit, or null when every path misses or the array is empty.
      /// </summary>
      public static async Task<string> FindAnyAudioFileForTranscriptionAsync(this IAsyncContentStore contentStore, string[] qualifiedPaths, CancellationToken cancellationToken)
      {
         string validAudioFile = null;
            
         foreach (string qualifiedPath in qualifiedPaths)
         {
            validAudioFile = await contentStore.FindFileByExtensionAsync(qualifiedPath, ValidTranscriptionAudioExtensions, 0, cancellationToken).ConfigureAwait(false);
            if (!string.IsNullOrEmpty(validAudioFile))
            {
               break;
            }
         }

         return validAudioFile;
      }

      /// <summary>
      /// Enumerates the remote folder (skipping ignorable folders) and maps each kept key to a
      /// local path from the remainder after the remote folder prefix. It then fetches everything
      /// in a single GetObjectsAsync call. The returned count is summed from the listed lengths
      /// before the transfer starts.
      /// </summary>
      public static async Task<long> CopyFolderToLocalPathAsync(IAsyncContentStore contentStore, string remoteFolderObjectKey, string localFolderPath, bool recursive, IEnumerable<string> ignorableFolders, IEnumerable<string> ignorableExtensions, CancellationToken cancellationToken)
      {
         long totalTransferredBytes = 0;

         var objectKeyPairsToCopy = new List<(string, string)>();

         foreach (var objectInfo in await contentStore.EnumerateSubFolderAsync(remoteFolderObjectKey, recursive, false, ignorableFolders, cancellationToken).ConfigureAwait(false))
         {
            if (!objectInfo.IsIgnorableObject(ignorableExtensions))
            {
               objectKeyPairsToCopy.Add((objectInfo.ObjectKey, PathHelpers.PathCombine(localFolderPath, PathHelpers.StripPathPrepend(remoteFolderObjectKey, objectInfo.ObjectKey))));
               totalTransferredBytes += objectInfo.Length;
            }
         }

         await contentStore.GetObjectsAsync(objectKeyPairsToCopy, cancellationToken).ConfigureAwait(false);

         return totalTransferredBytes;
      }

        /// <summary>
        /// Walks validExtensions in order and stops at the first hit. A bitrate-decorated extension
        /// is resolved by sibling scan, and if that scan finds nothing the loop moves on without
        /// probing the exact key. Any other extension is probed as qualifiedPath + extension. The
        /// result is lower-cased when the store does not preserve case, and is null when nothing
        /// matched.
        /// </summary>
        private static async Task<string> FindFileByExtensionAsync(this IAsyncContentStore contentStore, string qualifiedPath, IEnumerable<string> validExtensions, long minPanrFileSize, CancellationToken cancellationToken)
      {
         string filename = null;

         foreach (var extension in validExtensions)
         {
            if (BitrateDecoratedFileTypes.Contains(extension.ToLower()))
            {
               var bestFileName = await AsyncContentStoreExtensionMethods.FindMaxBitrateMBRStreamAsync(contentStore, qualifiedPath, extension, minPanrFileSize, cancellationToken).ConfigureAwait(false);
               if (string.IsNullOrEmpty(bestFileName))
                  continue;
               filename = bestFileName;
               break;
            }
            if (await contentStore.FileExistsAsync(qualifiedPath + extension, cancellationToken).ConfigureAwait(false))
            {
               filename = qualifiedPath + extension;
               break;
            }
         }
         
         if (!contentStore.PreserveCase)
         {
            return filename?.ToLower();
         }

         return filename;
      }

      /// <summary>
      /// Copies every object under sourceFolderKey, recursively, into targetFolderKey on another
      /// store, all concurrently. Returns false when a copy inside the try throws. Skipped objects,
      /// ignorable objects and cancellation leave the result true.
      /// </summary>
      public static async Task<bool> CopyFolderToOtherContentStoreAsync(
         this IAsyncContentStore sourceStore,
         string sourceFolderKey,
         string targetFolderKey,
         IAsyncContentStore targetStore,
         bool overwrite,
         IEnumerable<string> fileExtensionsToSkip,
         Func<string, bool> skipFileFilter,
         Func<string, string> fileNameRemapper,
         CancellationToken cancellationToken)
      {
         ChkArg.IsNotNullOrEmpty(sourceFolderKey, "sourceFolderKey");
         ChkArg.IsNotNullOrEmpty(targetFolderKey, "targetFolderKey");
         ChkArg.IsNotNull(targetStore, "targetStore");
         ChkArg.IsNotNull(cancellationToken, "cancellationToken");

         // The conditioned keys are used only to build target keys; enumeration still uses the raw
         // sourceFolderKey.
         var conditionedSourceFolderKey = FileLocations.ConditionUrlStemPreserveCase(sourceFolderKey);
         var conditionedTargetFolderKey = FileLocations.ConditionUrlStemPreserveCase(targetFolderKey);
         if (fileExtensionsToSkip != null)
         {
            foreach (var fileExtension in fileExtensionsToSkip)
            {
               ChkArg.IsNotNullOrEmpty(fileExtension, "fileExtension within fileExtensionsToSkip");
            }
         }

        // Enumerate all the objects in the source folder
        var objectsInfo = await sourceStore.EnumerateSubFolderAsync(sourceFolderKey, recursive: true, includeFolderObjects: false, cancellationToken: cancellationToken).ConfigureAwait(false);

         // Create counters to track the number and size of files copied
         long copiedObjectCount = 0;
         long skippedObjectCount = 0;
         long completedObjectCount = 0;
         // The totals include ignorable objects, which are later counted neither as copied nor as
         // skipped.
         long totalObjectCount = objectsInfo.Count();

         long copiedByteCount = 0;
         long skippedByteCount = 0;
         long completedByteCount = 0;
         long totalByteCount = objectsInfo.Sum(oi => oi.Length);

         bool success = true;

       // Copy each object in the source folder
       await Task.WhenAll(objectsInfo.Select(async sourceObjectInfo =>
       {
          // An object whose lambda sees cancellation is dropped entirely and is not counted as
          // copied, skipped or completed.
          if (cancellationToken.IsCancellationRequested)
          {
              return;
          }
            
         // Only the default ignorable suffixes apply here; fileExtensionsToSkip is handled below,
         // and objects it matches are counted as skipped.
         if(sourceObjectInfo.IsIgnorableObject())
         {
            return;
         }

         var sourceObjectKey = sourceObjectInfo.ObjectKey;
         bool skipThisFile = false;

         // check file extensions to skip first, since that's 100% deterministic and faster than an arbitrary filter delegate
         if (fileExtensionsToSkip != null)
         {
            foreach (var fileExtensionToSkip in fileExtensionsToSkip)
            {
               // make sure file extensions are compared to keys in a case-insensitive way
               if (sourceObjectKey.ToLowerInvariant().EndsWith(fileExtensionToSkip.ToLowerInvariant()))
               {
                  skipThisFile = true;
                  break;
               }
            }
         }

         // if the file was not skipped by extension, check for an explict file filter
         if (skipThisFile == false && skipFileFilter != null)
         {
            skipThisFile = skipFileFilter(sourceObjectKey);
         }

         // Create the full object key for the target object
         var targetObjectKey = conditionedTargetFolderKey + '/' +
                               Win32.StripPathPrepend(conditionedSourceFolderKey, FileLocations.ConditionUrlStemPreserveCase(sourceObjectKey));

         //See if the file name should be remapped
         if (fileNameRemapper != null)
         {
            // Remapping happens before the existence check, so the check looks at the key the
            // object is copied to.
            targetObjectKey = fileNameRemapper(targetObjectKey);
         }

         // check to see if the target object exists
         if (!skipThisFile && (overwrite || ((await targetStore.GetObjectInfoAsync(targetObjectKey, cancellationToken).ConfigureAwait(false))?.Length != sourceObjectInfo.Length)))
         {
            // Reaching this point means the object was not filtered and either overwrite is set or
            // the target length differs from the source. A missing target yields null, which
            // differs from any length, so it is copied. A target of equal length is treated as
            // already present.
            try
            {
               // Only a validated UNC source is streamed through GetObjectAsync and
               // PutObjectAsync; every other source uses the store's own cross-store copy.
               if (sourceStore is AsyncContentStoreValidator<UNCContentStore>)//UNC -> anything fails with handle error OR "server undefinded" errors, e.g. aws CLI doesn't have this problem
               {
                  using (Stream sourceStoreStream = await sourceStore.GetObjectAsync(sourceObjectKey, cancellationToken).ConfigureAwait(false))
                  {
                     //no need to wrap stream with the transfer count stream, this AWS method is perfectly capable of uploading FileStreams as seekable, at which point they can be uploaded in chunks
                     await targetStore.PutObjectAsync(targetObjectKey, sourceStoreStream, cancellationToken).ConfigureAwait(false);
                  }
               }
               else // content store to content store copy
               {
                  // Invoke the internal copy method
                  await sourceStore.CopyObjectToOtherContentStoreAsync(sourceObjectInfo.ObjectKey, targetObjectKey, targetStore, cancellationToken).ConfigureAwait(false);
               }

               // The copy succeeded; track on the success-tracking ints
               Interlocked.Increment(ref copiedObjectCount);
               Interlocked.Add(ref copiedByteCount, sourceObjectInfo.Length);
            }
            catch (Exception)
            {
               // A failed copy is counted neither as copied nor as skipped, but it is still
               // counted as completed below.
               success = false;
            }
         }
         else // the copy didn't proceed due to one of the early quitting if-cases being true
         {
            // Reached for objects filtered by extension or by the delegate, and for targets that
            // already have the same length.
            Interlocked.Increment(ref skippedObjectCount);
            Interlocked.Add(ref skippedByteCount, sourceObjectInfo.Length);
         }

         // In either the success or failure case, track this object as done
         Interlocked.Increment(ref completedObjectCount);
         // Completed equals copied plus skipped plus failed. For example, with 10 listed objects,
         // 1 Thumbs.db, 6 copied, 2 same-size skips and 1 failure, completed is 9 and total is 10.
         Interlocked.Add(ref completedByteCount, sourceObjectInfo.Length);

       })).ConfigureAwait(false);

         // Log for auditing/monitoring
         ApplicationLogger.LogSafe(
            EventDefinition.ContentStoreExtensionMethods_CopyFolderToContentStore,
            sourceStore.ContentStoreType.ToString(),
            cancellationToken.IsCancellationRequested ? "cancelled" : "completed",
            copiedObjectCount,
            totalObjectCount,
            skippedObjectCount,
            copiedByteCount,
            totalByteCount,
            skippedByteCount,
            sourceFolderKey,
            targetFolderKey);

         // Cancellation shows up only as "cancelled" in the log, not in the return value.
         return success;
      }
   }
}
