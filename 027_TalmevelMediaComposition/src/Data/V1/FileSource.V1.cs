/*
 * Models a media input as an id, a path and a starting timestamp, and offers static helpers over
 * collections of such inputs. IndexById builds the id lookup that timeline code uses to resolve
 * the source ids of clips. ReplaceJpgWithLosslessPngAsync rewrites JPEG inputs as PNG in
 * background tasks and repoints each FileName. SelectCommonMediaFiles matches media-file records
 * to inputs by standardized path, and Discover hands the path to MediaDiscovery.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using System;
using System.IO;
using Talmevel.Common;
using Talmevel.Media.Composition;
using Talmevel.Media.Composition.Analysis;
using Talmevel.Common.Helpers;

namespace Talmevel.Media.Composition.Data.V1
{
    /// <summary>
    /// Describes a file used as a media source.
    /// </summary>
    public class FileSource
    {
        #region Fields

        /// <summary>
        /// Id is the key that clips use to refer to this input; FileName is the path used for
        /// discovery, transcoding and path matching.
        /// </summary>
        public string FileName, Id;
        /// <summary>
        /// Start time in nanoseconds of the input's earliest media; the timeline's PTS workaround
        /// sets it, and crossfading reads it to limit how far a video clip's source start can be
        /// pulled back.
        /// </summary>
        public long PtsBegin;

        #endregion Fields

        #region Constructors

        public FileSource()
        {
        }

        public FileSource(string id, string filename)
        {
            this.FileName = filename;
            this.Id = id;
        }

        public FileSource(string id, string filename, long ptsBegin)
        {
            this.FileName = filename;
            this.Id = id;
            this.PtsBegin = ptsBegin;
        }

        #endregion Constructors

        #region Methods

        public MediaDiscovery Discover()
        {
            return MediaDiscovery.Execute(this.FileName);
        }

        /// <summary>
        /// Dictionary.Add throws on a repeated or null Id, so every input needs a distinct,
        /// non-null Id; an empty sequence yields an empty dictionary.
        /// </summary>
        public static Dictionary<string, FileSource> IndexById(IEnumerable<FileSource> fileSources)
        {
            Dictionary<string, FileSource> byId = new Dictionary<string, FileSource>();
            foreach (FileSource fileSource in fileSources)
            {
                byId.Add(fileSource.Id, fileSource);
            }
            return byId;
        }
        
        /// <summary>
        /// Effectively converts each JPEG file to a lossless PNG.
        /// </summary>
        /// <returns>Tasks that perform the file IO.</returns>
        public static List<Task> ReplaceJpgWithLosslessPngAsync(IEnumerable<FileSource> fileSources, bool deleteJpgFiles)
        {
            List<Task> tasks = new List<Task>();
            // Runs on a pool thread: it transcodes to a sibling path (photo.jpg becomes
            // photo.jpg.png), optionally deletes the JPEG, and only then repoints FileName, so if
            // transcoding throws, the fault stays in the task and FileName keeps the JPEG path.
            Action<object> replaceJpgWithLosslessPng =
                delegate(object o)
                {
                    FileSource fileSource = o as FileSource;
                    string pngFileName = fileSource.FileName + ".png";
                    CompositionUtil.TranscodeImageToLosslessPng(fileSource.FileName, pngFileName);
                    if (deleteJpgFiles)
                    {
                        File.Delete(fileSource.FileName);
                    }
                    fileSource.FileName = pngFileName;
                };
            
            foreach (FileSource fileSource in fileSources)
            {
                if (fileSource.FileName.EndsWith(".jpg", StringComparison.OrdinalIgnoreCase) ||
                    fileSource.FileName.EndsWith(".jpeg", StringComparison.OrdinalIgnoreCase))
                {
                    // Tasks start at once; callers must wait on the returned list before reading
                    // FileName of these inputs.
                    tasks.Add(Task.Factory.StartNew(replaceJpgWithLosslessPng, fileSource));
                }
            }

            return tasks;
        }

        public static HashSet<Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media.MediaFile> SelectCommonMediaFiles(
            IEnumerable<Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media.MediaFile> mediaFiles,
            IEnumerable<FileSource> fileSources)
        {
            var commonMediaFiles = new HashSet<Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media.MediaFile>();
            if (mediaFiles == null ||
                mediaFiles.Count() == 0 ||
                fileSources == null ||
                fileSources.Count() == 0)
            {
                return commonMediaFiles;
            }

            var mediaFilesDictionary = new Dictionary<string, Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media.MediaFile>();
            foreach (var mediaFile in mediaFiles)
            {
                // Standardized paths are the keys so that differently written locations of one
                // file match; for a repeated key only the first record is kept and the repeat is
                // logged.
                var standardizedPath = PathHelpers.StandardizePath(mediaFile.Location);
                if (mediaFilesDictionary.ContainsKey(standardizedPath))
                {
                    Log.Application.ApplicationLogger.LogSafe(Talmevel.Log.Application.EventDefinition.MediaFile_DuplicateLocationDetected, mediaFile.Location, null);
                }
                else
                {
                    mediaFilesDictionary.Add(standardizedPath, mediaFile);
                }
            }

            foreach (var fileSource in fileSources)
            {
                Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media.MediaFile mediaFile = null;
                // Inputs matching no record are skipped; the HashSet keeps a record once even if
                // several inputs share its path.
                if (mediaFilesDictionary.TryGetValue(PathHelpers.StandardizePath(fileSource.FileName), out mediaFile))
                {
                    commonMediaFiles.Add(mediaFile);
                }
            }

            return commonMediaFiles;
        }

        #endregion Methods
    }
}
