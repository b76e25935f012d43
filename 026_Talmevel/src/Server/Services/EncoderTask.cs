using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Talmevel.Log.Application;
using Talmevel.Media;
using Talmevel.Shared;
using Talmevel.Shared.Locations;
using Talmevel.Shared.Media;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;
using Talmevel.Storage.ContentStore.Common;
using DetectionResult = Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media.DetectionResult;
using Talmevel.Storage.Scratch;
using Talmevel.Common;
using Talmevel.Common.Helpers;

namespace Talmevel.Server.Services
{
    [Serializable]
    [DataContract]
    public class EncoderTask
    {
        public enum CopySessionFilter
        {
            /// <summary>
            /// Copy highest quality file for all streams
            /// </summary>
            AllBitrates,
            /// <summary>
            /// Copy only the highest quality versions of primary streams
            /// </summary>
            HighestBitrateOnly,
            /// <summary>
            /// Do not copy any files
            /// </summary>
            IgnoreAll,

            // The name the composition engine (027) uses.
            ExcludeAllMediaFiles = IgnoreAll,
        }

        public enum ParseMediaFilesMode
        {
            /// <summary>
            /// Query primary and secondary streams
            /// </summary>
            All,
            /// <summary>
            /// Query only primary streams
            /// </summary>
            PrimaryOnly,
            /// <summary>
            /// Query only secondary streams
            /// </summary>
            SecondaryOnly
        }

        [DataMember]
        public int AffiliationId;

        [DataMember]
        public int DeliveryID;
        [DataMember]
        public Guid DeliveryPublicID;
        [DataMember]
        public Guid ParentSessionPublicID;

        [DataMember]
        public TimelineElement[] TimelineElements;
        [DataMember]
        public List<MediaFileType> OutputTypes;
        [DataMember]
        public VideoPodcastSettings VideoPodcastSettings;
        [DataMember]
        public H264EncoderConfigurationSettings VideoEncodeQualitySettings;
        [DataMember]
        public H264EncoderConfigurationSettings EditEncodeQualitySettings;
        [DataMember]
        public Guid TaskType;
        [DataMember]
        public bool AllowSlidesAndSecondaryInSameSegment;
        [DataMember]
        public bool SecondaryEditHLSStreamExists;
        [DataMember]
        public Dictionary<Guid, ContentStoreArgumentsWithoutPassword> ContentStoreArguments;

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public ContentStoreArgumentsWithoutPassword DebugOverrideContentStoreArguments;

        [DataMember]
        public MediaFile[] MediaFiles;
        [DataMember]
        public MediaQualityLevels MediaQualityLevels;
        [DataMember]
        public int VSPVideoBitrate;

        [DataMember]
        public bool GenerateStreamingVersionsForPodcastAndTablet;

        /// <summary>
        /// This allows us to specify on each encode that we want to use GStreamer even with the webconfig setting disabled
        /// Allows us gradually roll out GStreamer without harming behavior when we are encoding  and settings/ web config are not accurate.
        /// Once GStreamer is rolled out, we can consider moving this back to just the webconfig setting, especially 
        /// while GStreamer has not replaced panr.
        /// </summary>
        [DataMember]
        public bool UseGstreamerForHls;

        [DataMember]
        public bool UseGstreamerForPodcastEncode;

        [DataMember]
        public bool UseGstreamerForViewerEncode;

        [DataMember]
        public bool UsePanrForGstreamerEncode;

        [DataMember]
        public bool UseFFmpegToRemuxPanrForGstreamerEncode;

        [DataMember]
        public bool UseNewAvcLookahead;

        [DataMember]
        public bool UseCompositionTimelineMathV2;

        [DataMember]
        public bool? GenerateDownloadVersionsForPodcast;

        [DataMember]
        public bool EnableHLSExternalAudio;

        [DataMember]
        public FastEncodeSettings FastPodcastEncodeSettings;

        [DataMember]
        public int? TranscriptionRequestJobId { get; set; }

        [Serializable]
        [DataContract]
        public class FastEncodeSettings
        {
            /// <summary>
            /// This value does need to be datamember because it is computed as a new guid in the constructor.
            /// When the indexer makes an encode task, it recomputes a new guid.
            /// This setting needs to stay consistent between the panmux task and the panr task.
            /// </summary>
            [DataMember]
            public Guid AudioPodcastFileId { get; private set; }
            [DataMember]
            public VideoPodcastSettings QualitySettings { get; private set; }
            [DataMember]
            [Obsolete]
            public bool AudioOnly { get; private set; }

            public FastEncodeSettings(VideoPodcastSettings videoPodcastSettings)
            {
                // A new GUID is created only on construction; deserialization restores the stored
                // value, so copies of the task keep the same id.
                AudioPodcastFileId = TalmevelGuid.NewGuid();
                QualitySettings = videoPodcastSettings;
            }
        }

        /// <summary>
        /// DataContractSerialization is *much* faster than XmlSerialization (600ms vs 2600ms).  Both seemed to work well for rehydrating.
        /// XmlSerialization seeemd to have problems with dealing with Nullable<> types which is a showstopper; Can't always switch to DataContract because of cross-version issues
        /// Had to write out to disk anyway since copy required a stream
        /// also, you must add '[assembly: PermissionSet(SecurityAction.RequestMinimum, Unrestricted = true)]' to AssemblyInfo.cs to allow DataContractSerializer to access private members
        /// </summary>
        /// <returns></returns>
        public EncoderTask Clone()
        {
            EncoderTask encoderTaskClone = null;
            using (ScratchSpace scratchSpace = new ScratchSpace())
            {
                // A fresh GUID file name stops clones running at the same time in one scratch
                // space from overwriting each other's file.
                string filename = PathHelpers.PathCombine(scratchSpace.Path, TalmevelGuid.NewGuid().ToString() + ".xml");
                using (FileStream fileStream = new FileStream(filename, FileMode.Create))
                {
                    // Only DataMember fields survive the round trip; a field without the attribute
                    // comes back with its default value in the clone.
                    DataContractSerializer xs = new DataContractSerializer(typeof(EncoderTask));
                    xs.WriteObject(fileStream, this);
                }

                using (FileStream fileStream = new FileStream(filename, FileMode.Open))
                {
                    DataContractSerializer xs = new DataContractSerializer(typeof(EncoderTask));
                    encoderTaskClone = (EncoderTask)xs.ReadObject(fileStream);
                }
            }
            return encoderTaskClone;
        }

        /// <summary>
        /// Given a <paramref name="mediaFile"/>, determine how we should map it to a timeline element of this task
        /// </summary>
        public Guid DetermineMediaFileSessionPublicId(MediaFile mediaFile)
        {
            // Raw filepaths themselves don't match because one can be an astericked
            // filepath to a valid thumbnail file, whereas the mediaFile is instead
            // a concrete file.
            Guid retval = Guid.Empty;
            Guid sourceStreamId = mediaFile.StreamId;

            // The first timeline element that matches wins, and audio is checked before video,
            // then secondaries. A file that matches several elements maps to the earliest one.
            foreach (TimelineElement te in TimelineElements)
            {
                // Don't compare filenames as (at least in Encoder Task v2) presenter
                // names and filenames can differ after presenter swaps, for instance
                if ((te.FileAudio != null && te.FileAudio.StreamId == sourceStreamId)
                    || (te.FilenameAudio != null && GetMediaFilenameId(te.FilenameAudio) == GetMediaFilenameId(mediaFile.Location)))
                {
                    retval = te.SessionPublicID;
                    break;
                }
                else if ((te.FileVideo != null && te.FileVideo.StreamId == sourceStreamId)
                    || (te.FilenameVideo != null && GetMediaFilenameId(te.FilenameVideo) == GetMediaFilenameId(mediaFile.Location)))
                {
                    retval = te.SessionPublicID;
                    break;
                }
                else if (te.SecondaryStreams != null && te.SecondaryStreams.Where((secondary) =>
                    (secondary.FileVideo != null && secondary.FileVideo.StreamId == sourceStreamId)
                    || (secondary.Filename != null && GetMediaFilenameId(secondary.Filename) == GetMediaFilenameId(mediaFile.Location))).Any())
                {
                    retval = te.SessionPublicID;
                    break;
                }
            }

            // Returns Guid.Empty only if the check does not throw; callers should not treat Empty
            // as a valid session.
            ChkExpect.IsNotNullOrGuidEmpty(retval, "Mediafile does not map to any session in encodertask");
            return retval;
        }

        /// <summary>
        /// Retrieves all of the MediaFile instances that are under the same stream
        /// as the one passed in
        /// </summary>
        /// <param name="streamId">The sourceStreamId of the mediafile whose stream we want to look up</param>
        /// <returns>All MediaFile instances under the same stream</returns>
        public IEnumerable<MediaFile> GetAllMediaFilesForStream(Guid streamId)
        {
            return MediaFile.GetAllMediaFilesForStream(MediaFiles, streamId);
        }

        /// <summary>
        /// Get the paths of the audio histograms that will be created by this encode.
        /// These histograms are used to normalize the volume of the primary stream's audio tracks.
        /// </summary>
        /// <returns></returns>
        public HashSet<string> GetAudioHistogramsForVolumeNormalization()
        {
            var histogramPaths = new HashSet<string>();

            foreach (TimelineElement timelineElement in TimelineElements ?? Enumerable.Empty<TimelineElement>())
            {
                if (timelineElement.NormalizeVolume)
                {
                    // An explicit FilenameAudio takes precedence over the attached file's
                    // location; an element with neither gets no histogram.
                    string audioFilePath = timelineElement.FilenameAudio ?? timelineElement.FileAudio?.Location;

                    if (audioFilePath != null)
                    {
                        // The key depends only on the session and stream ids, so elements that
                        // share both produce one entry in the set.
                        string historgramObjectKey = FileLocations.HistogramObjectKey(timelineElement.SessionPublicID, timelineElement.StreamPublicID);
                        histogramPaths.Add(historgramObjectKey);
                    }
                }
            }

            return histogramPaths;
        }

        public ContentStoreArguments GetContentStoreArguments(Guid mediaFileSessionId)
        {
            // When the debug override is set, it replaces the arguments for every session;
            // otherwise an unknown session id throws KeyNotFoundException.
            return DebugOverrideContentStoreArguments ?? ContentStoreArguments[mediaFileSessionId];
        }

        /// <summary>
        /// Will only return VALID MediaFiles
        /// <summary>
        /// <paramref name="streamID"/> represents the source stream that all media files must belong to.
        /// It is null when you would like to return all MediaFiles regardless of stream.
        public IEnumerable<MediaFile> GetValidMediaFiles(Guid? streamID)
        {
            return MediaFile.GetValidMediaFiles(MediaFiles, streamID);
        }

        public IEnumerable<MediaFile> GetOrderedVideoMediaFiles(Guid? streamID)
        {
            return MediaFile.GetOrderedVideoMediaFiles(MediaFiles, streamID);
        }
		
        public IEnumerable<MediaFile> GetOrderedAudioMediaFiles(Guid? streamID)
        {
            return MediaFile.GetOrderedAudioMediaFiles(MediaFiles, streamID);
        }

        /// <summary>
        /// Returns the highest quality video file for the specified source video stream.
        /// If the source stream is null, returns the highest quality video file from any source stream.
        ///
        /// A file is considered to have higher quality than another based on the attribute 
        /// MinimumVersion and VideoBitrate.  We choose the file with greater MinimumVersion.  If they are the same, 
        /// we choose based higher VideoBitrate.
        /// </summary>
        public MediaFile GetHighestBitrateVideoMediaFile(Guid? streamID)
        {
            return MediaFile.GetHighestBitrateVideoMediaFile(MediaFiles, streamID);
        }

        /// <summary>
        /// Returns the highest quality audio file for the specified source audio stream.
        /// If the source stream is null, returns the highest quality audio file from any source stream.
        ///
        /// A file is considered to have higher quality than another based on the attribute 
        /// MinimumVersion and VideoBitrate.  We choose the file with greater MinimumVersion.  If they are the same, 
        /// we choose based higher VideoBitrate.
        /// </summary>
        public MediaFile GetHighestBitrateAudioMediaFile(Guid? streamID)
        {
            return MediaFile.GetHighestBitrateAudioMediaFile(MediaFiles, streamID);
        }

        /// <summary>
        /// Returns true if any of the timeline elements contain audio
        /// </summary>
        public bool HasAudioTracks
        {
            get
            {
                bool hasAudioTracks = false;

                // TimelineElements must not be null here; unlike the histogram method, this loop
                // does not guard against it.
                foreach (TimelineElement te in TimelineElements)
                {
                    if (te.FileAudio != null)
                    {
                        if (te.FileAudio.DetectionResult == DetectionResult.Completed
                            && te.FileAudio.AudioContents.Count > 0)
                        {
                            hasAudioTracks = true;
                            break;
                        }
                    }
                }

                return hasAudioTracks;
            }
        }

        /// <summary>
        /// Returns true if any of the timeline elements contain video
        /// </summary>
        public bool HasVideoTracks
        {
            get
            {
                bool hasVideoTracks = false;

                foreach (TimelineElement te in TimelineElements)
                {
                    if (te.FileVideo != null)
                    {
                        if (te.FileVideo.DetectionResult == DetectionResult.Completed
                            && te.FileVideo.VideoContents.Count > 0)
                        {
                            hasVideoTracks = true;
                            break;
                        }
                    }

                    // Any secondary stream counts as video even when this element has no usable
                    // primary video, so an element with only secondaries still reports video.
                    if (te.SecondaryStreams != null && te.SecondaryStreams.Length > 0)
                    {
                        // Some encode types are (all or nothing), and if we don't have a
                        // usable file directly related to this TE, but we have secondaries, 
                        // assume the media file set is broken by our thumbnails.
                        // Possibly too general, but only secondary video streams get encoded,
                        // which is what we have to go by anyway.
                        hasVideoTracks = true;
                        break;
                    }
                }

                return hasVideoTracks;
            }
        }

        // The web server uses a custom scheme for filenames where they always have
        // _orig[tag], where tag is a special string used to denote file versions
        // (e.g., thumbnails), and [tag] is omitted if no tag exists. In the follwing cases,
        // we need to swap the file names prior to ingestion
        // This method gives the bitrate version of the stream:
        //      *_swapaudio.m4a   for mp4a
        //      *_swapvideo.mp4   for mp4v
        //      *_swapmedia.m4a   for any generic type
        public static string GetSwapMediaStream(string originalFilename, bool isAudio)
        {
            string encoderPathAndFilename = null;
            string newFilename = null;

            // Do NOT do this if they manually specified thumbs files, since these must resolve to the actual
            // podcast thumbs file
            if (string.IsNullOrEmpty(originalFilename) == false)
            {
                encoderPathAndFilename = PathHelpers.PathCombine(Path.GetDirectoryName(originalFilename),
                    Path.GetFileNameWithoutExtension(originalFilename));

                // Every MediaFileType name is tried as an extension in enum order, and the first
                // match wins. For "c:\x\lec.mp4" with isAudio true, the candidates are
                // "c:\x\lec_swapaudio.<type>", then "c:\x\lec_swapmedia.<type>".
                foreach (MediaFileType fileType in Enum.GetValues(typeof(MediaFileType)))
                {
                    var swapMediaFile = String.Format("{0}_{1}.{2}", encoderPathAndFilename, "swapmedia", fileType.ToString());
                    var swapMediaTypeFile = String.Format("{0}_{1}.{2}", encoderPathAndFilename, isAudio ? "swapaudio" : "swapvideo", fileType.ToString());

                    string newPath = null;
                    // A stream-specific swap file (swapaudio or swapvideo) takes precedence over a
                    // generic swapmedia file that has the same extension.
                    if (File.Exists(swapMediaTypeFile))
                    {
                        // An existing file that needs normalizing is passed with true, and the
                        // normalized name is returned in its place.
                        if (Talmevel.Shared.Media.MediaFilenameNormalizer.RequiresNormalization(swapMediaTypeFile))
                        {
                            swapMediaTypeFile = Talmevel.Shared.Media.MediaFilenameNormalizer.NormalizeFilename(swapMediaTypeFile, true);
                        }
                        newPath = swapMediaTypeFile;
                    }
                    else if (File.Exists(swapMediaFile))
                    {
                        if (Talmevel.Shared.Media.MediaFilenameNormalizer.RequiresNormalization(swapMediaFile))
                        {
                            swapMediaFile = Talmevel.Shared.Media.MediaFilenameNormalizer.NormalizeFilename(swapMediaFile, true);
                        }
                        newPath = swapMediaFile;
                    }
                    else
                    {
                        // If neither raw name exists, the normalized names are checked with false,
                        // and they are used only if a file with that name exists.
                        if (Talmevel.Shared.Media.MediaFilenameNormalizer.RequiresNormalization(swapMediaTypeFile))
                        {
                            swapMediaTypeFile = Talmevel.Shared.Media.MediaFilenameNormalizer.NormalizeFilename(swapMediaTypeFile, false);
                            if (File.Exists(swapMediaTypeFile))
                            {
                                newPath = swapMediaTypeFile;
                            }
                        }
                        // The generic swapmedia name is tried only when the stream-specific
                        // normalized name found nothing.
                        if (Talmevel.Shared.Media.MediaFilenameNormalizer.RequiresNormalization(swapMediaFile) && String.IsNullOrWhiteSpace(newPath))
                        {
                            swapMediaFile = Talmevel.Shared.Media.MediaFilenameNormalizer.NormalizeFilename(swapMediaFile, false);
                            if (File.Exists(swapMediaFile))
                            {
                                newPath = swapMediaFile;
                            }
                        }
                    }

                    if (String.IsNullOrWhiteSpace(newPath) == false)
                    {
                        newFilename = newPath;
                        ApplicationLogger.Log(
                            EventDefinition.EncoderWrapper_SwapMedia,
                            originalFilename,
                            newFilename);
                        break;
                    }
                }
            }

            // The result is null when no swap file exists or when the input is null or empty, and
            // callers treat that as "keep the original".
            return newFilename;
        }

        /// <summary>
        /// This should only be called when we know that EncoderTask.MediaFiles does not contain filename
        /// and that we are always going to add the file to MediaFiles.
        /// </summary>
        /// <param name="isAudio">If this is an audio file, so we fetch the correct highest bitrate file depending on which stream</param>
        /// <param name="basepath">The local file path.  This will be appended to the filename.</param>
        /// <param name="filename">The uploaded file, which we will manipulate, since the path from the database is not the local file path.</param>
        /// <returns></returns>
        private MediaFile SetupLocalFile(bool isAudio, string basepath, ref string filename)
        {
            MediaFile mediaFile = null;
            string updatedFilename = filename;

            // first grab higest bitrate audio or video file
            if (isAudio)
            {
                // The stream id comes from the filename as given, before basepath is prefixed, so
                // the lookup uses the uploaded name and not the local path.
                mediaFile = GetHighestBitrateAudioMediaFile(MediaFile.GetStreamIdFromFilename(updatedFilename));
            }
            else
            {
                mediaFile = GetHighestBitrateVideoMediaFile(MediaFile.GetStreamIdFromFilename(updatedFilename));
            }

            updatedFilename = PathHelpers.StandardizePath(PathHelpers.PathCombine(basepath, updatedFilename));
            // The upload must already be on disk before swap files are looked for; a missing file
            // fails here rather than later in the encode.
            ChkExpect.IsTrue(File.Exists(updatedFilename), $"File does not exist at expected location: {updatedFilename}");

            // check if we have uploaded presenter swap files
            string swapFilename = GetSwapMediaStream(updatedFilename, isAudio);
            if (!string.IsNullOrWhiteSpace(swapFilename))
            {
                updatedFilename = PathHelpers.StandardizePath(swapFilename);
                // The highest-bitrate file was chosen for the original upload, not for the swap
                // file, so it is dropped and a fresh entry is built below.
                mediaFile = null; // reset the media file since the original one won't match
            }

            // if no mediaFile found, create a new one with the detection set to "none"
            if (mediaFile == null || !mediaFile.IsValidMediaFile)
            {
                // MediaFiles is an array, so the new entry is added by rebuilding it through a
                // list and assigning it back.
                IList<MediaFile> mediaFiles = MediaFiles.ToList();
                mediaFile = new MediaFile()
                {
                    MediaStream = null,
                    Location = updatedFilename,
                    DetectionResult = DetectionResult.None
                };

                // Any existing entry at the same location (compared ignoring case) is dropped
                // first, so MediaFiles never keeps two entries for the replacement path.
                mediaFiles = mediaFiles.Where(item => !item.Location.Equals(updatedFilename, StringComparison.InvariantCultureIgnoreCase)).ToList();
                mediaFiles.Add(mediaFile);

                MediaFiles = mediaFiles.ToArray();
            }

            // update the filename ref so that the calling method has the updated filename
            filename = updatedFilename;
            return mediaFile;
        }

        /// <summary>
        /// Updates the location paths to include the Remote OutPath both in the encoders
        /// and in the mediafiles.  
        /// NOTE:  This can be "called" muliple times , so this function CANNOT
        /// asssume that the filenames did not already have the path name
        /// </summary>
        /// <param name="basepath"></param>
        /// <param name="primaryBitrateFilter">Defines which files to verify exist from the primary stream of a session</param>
        /// <param name="secondaryBitrateFilter">Defines which files to verify exist from the secondary stream of a session</param>
        public void MakeLocal(string basepath, CopySessionFilter primaryBitrateFilter, CopySessionFilter secondaryBitrateFilter)
        {
            // Gets the stream IDs for all TimelineElements and stores them in a hash set
            var primaryFileStreamGuids = new HashSet<Guid>(TimelineElements?.Select(te => te.StreamPublicID) ?? new Guid[] { });

            // fix the local paths
            foreach( MediaFile mediaFile in MediaFiles )
            {
                // Each call prefixes basepath again, so calling this twice relies on PathCombine
                // handling a path that is already rooted under basepath.
                mediaFile.Location = PathHelpers.StandardizePath(PathHelpers.PathCombine(basepath, mediaFile.Location));
                // Only streams whose filter is AllBitrates must already be on disk; other files
                // get a rewritten path with no existence check.
                if ((primaryFileStreamGuids.Contains(mediaFile.StreamId) ? primaryBitrateFilter : secondaryBitrateFilter) == CopySessionFilter.AllBitrates)
                {
                    ChkExpect.IsTrue(File.Exists(mediaFile.Location), "File does not exist at expected location: " + mediaFile.Location);
                }
            }

            // Confusingly, duplicated mediafile paths may exist in TimelineElements.
            // update the list of media files manually
            if (this.TimelineElements != null)
            {
                foreach (TimelineElement te in this.TimelineElements)
                {
                    if (!string.IsNullOrEmpty(te.FilenameAudio))
                    {
                        // The ref updates te.FilenameAudio to the local, possibly swapped, path,
                        // so later name-based lookups see the new location.
                        te.FileAudio = SetupLocalFile(true, basepath, ref te.FilenameAudio);
                    }
                    if (!string.IsNullOrEmpty(te.FilenameVideo))
                    {
                        te.FileVideo = SetupLocalFile(false, basepath, ref te.FilenameVideo);
                    }

                    if (te.SecondaryStreams != null)
                    {
                        foreach (SecondaryVideoStream ss in te.SecondaryStreams)
                        {
                            // A secondary whose Filename is a directory is left as it is and gets
                            // no MediaFile.
                            string localFilename = ss.Filename == null ? null : PathHelpers.StandardizePath(PathHelpers.PathCombine(basepath, ss.Filename));
                            if (Directory.Exists(localFilename))
                            {
                                continue;
                            }
                            if (File.Exists(localFilename))
                            {
                                ss.FileVideo = SetupLocalFile(false, basepath, ref ss.Filename);
                                continue;
                            }

                            // we throw if and only if we require the copy to succeed
                            if (secondaryBitrateFilter == CopySessionFilter.AllBitrates)
                            {
                                throw new FileNotFoundException("The media file did not exist.", ss.Filename);
                            }
                        }
                    }
                }
            }
        }

        // 10,164: When the test version of the bug was released, id 10,684, mkey was
        // broken and erroneously gave the presenter video file for presenter audio
        // downloads for events. In this case, we can work around the issue for the main
        // presenter timeline element using the GetValidMediaFiles function.
        public void Bug10164WorkAround()
        {
            foreach (TimelineElement te in TimelineElements)
            {
                if (!string.IsNullOrEmpty(te.FilenameVideo))
                {
                    if (MediaFileType.ogg == MediaTypesHelper.MediaFileTypeFromFilename(te.FilenameVideo))
                    {
                        // Only Ogg video names are checked; the name is cleared only when the
                        // stream has valid files and none of them has video.
                        var mediaFilesOfIntrest = GetValidMediaFiles(MediaFile.GetStreamIdFromFilename(te.FilenameVideo));

                        if (mediaFilesOfIntrest.Any())
                        {
                            if (!mediaFilesOfIntrest.Any(mediaFile => mediaFile.HasVideo))
                            {
                                te.FilenameVideo = null;
                            }
                        }
                    }
                }
            }
        }

        public bool DESEncodingRequired
        {
            get
            {
                var des = false;
                // Only a single-stream AVC high-quality podcast with exactly one element and no
                // segments avoids DES; every other case needs it.
                if (VideoPodcastSettings.type == VideoPodcastType.PrimaryEncoding &&
                    TimelineElements.Count() == 1)
                {
                    if (TimelineElements[0].Segments == null || TimelineElements[0].Segments.Length < 1)
                    {
                        //only a single TimeLineElement. Thus only one Presenter file and one Slides file. 
                        //We are encoding directly to gstreamer, so no need to do the expensive DES conversion step on the audio content files.
                        des = false;
                    }
                    else
                    {
                        //There are segments, so we need to create the TimelineElements used for composition timeline, and DES them.
                        des = true;
                    }
                }
                else
                {
                    des = true;
                }
                return des;
            }
        }

        /// <summary>
        /// Returns a dictionary of media files keyed by the source stream id in the order that they should be
        /// indexed.  A source with an audio-only and video-only version will have the audio-only version
        /// first since the files are ordered by the uploader.
        /// </summary>
        /// <param name="mode">Controls which streams are queried.</param>
        /// <returns>A dictionary of media files keyed by the source stream id.  The order
        /// of the list of media files will represent the order in which the files should be indexed.</returns>
        public IDictionary<Guid, IList<MediaFile>> GetPerStreamMediaFiles( ParseMediaFilesMode mode )
        {
            var mediaFilesPerStream = new Dictionary<Guid, IList<MediaFile>>();

            ChkExpect.IsNotNull(TimelineElements);

            foreach(TimelineElement tl in TimelineElements)
            {
                if( mode == ParseMediaFilesMode.All || mode == ParseMediaFilesMode.PrimaryOnly )
                {
                    Guid? videoFileStreamID = null;
                    Guid? audioFileStreamID = null;

                    if ( !string.IsNullOrEmpty( tl.FilenameAudio ) )
                    {
                        audioFileStreamID = MediaFile.GetStreamIdFromFilename( tl.FilenameAudio );
                    }

                    if ( !string.IsNullOrEmpty( tl.FilenameVideo ) )
                    {
                        videoFileStreamID = MediaFile.GetStreamIdFromFilename( tl.FilenameVideo );
                    }

                    // When audio and video share a stream id, all of that stream's files are added
                    // under one key; adding them separately would throw on the duplicate key.
                    if ( videoFileStreamID != null && audioFileStreamID != null 
                        && ( audioFileStreamID == videoFileStreamID ) )
                    {
                        //model comes back from the web service with the same streamID for both audio and video files. 
                        if (!mediaFilesPerStream.ContainsKey(videoFileStreamID.GetValueOrDefault()))
                        {
                            mediaFilesPerStream.Add(videoFileStreamID.GetValueOrDefault(), GetAllMediaFilesForStream(audioFileStreamID.GetValueOrDefault()).ToList() );
                        }
                    }
                    else //the streamIDs for the video and audio are not the same. query based on videoFileStreamID and audioFileStreamID seperatly.
                    {
                        if (videoFileStreamID != null && !mediaFilesPerStream.ContainsKey(videoFileStreamID.GetValueOrDefault()))
                        {
                            // Like the secondary branch, a stream that is already a key (from
                            // another timeline element) keeps its existing entry.
                            mediaFilesPerStream.Add(videoFileStreamID.GetValueOrDefault(), GetOrderedVideoMediaFiles(videoFileStreamID).ToList());
                        }

                        if (audioFileStreamID != null && !mediaFilesPerStream.ContainsKey(audioFileStreamID.GetValueOrDefault()))
                        {
                            mediaFilesPerStream.Add(audioFileStreamID.GetValueOrDefault(), GetOrderedAudioMediaFiles(audioFileStreamID).ToList());
                        }
                    }
                }

                if( mode == ParseMediaFilesMode.All || mode == ParseMediaFilesMode.SecondaryOnly )
                {
                    if( tl.SecondaryStreams != null )
                    {
                        // Slide secondaries and secondaries with no file name are never indexed as
                        // streams.
                        foreach(SecondaryVideoStream secondaryStream in tl.SecondaryStreams.Where(stream => !stream.ContainsSlides && stream.Filename != null))
                        {
                            Guid streamID = MediaFile.GetStreamIdFromFilename(secondaryStream.Filename);
                            if (!mediaFilesPerStream.ContainsKey(streamID))
                            {
                                mediaFilesPerStream.Add(streamID, GetOrderedVideoMediaFiles(streamID).ToList());
                            }
                        }
                    }
                }
            }

            return mediaFilesPerStream;
        }

        public IEnumerable<MediaFile> GetUniquePrimaryStreamMediaFiles()
        {
            var mediaFilesPerStream = GetPerStreamMediaFiles(ParseMediaFilesMode.PrimaryOnly);

            // An empty list is returned whenever the primary files span more than one stream or
            // none, and callers read that as no single unique primary stream.
            if( mediaFilesPerStream.Count == 1 )
            {
                return mediaFilesPerStream.ElementAt(0).Value;
            }
            else
            {
                return new List<MediaFile>();
            }
        }

        public IEnumerable<MediaFile> GetSecondaryStreamMediaFiles()
        {
            var mediaFilesPerStream = GetPerStreamMediaFiles(ParseMediaFilesMode.SecondaryOnly);

            // Files are unioned by HashSet equality, so a file listed under several streams
            // appears only once.
            var union = new HashSet<MediaFile>();
            // We just create a union of all the lists for each stream.
            foreach(var entry in mediaFilesPerStream)
            {
                foreach(MediaFile mediaFile in entry.Value)
                {
                    if (!union.Contains(mediaFile))
                    {
                        union.Add(mediaFile);
                    }
                }
            }
            return union;
        }

        /// <summary>
        /// This returns a list of the secondaries for all timeline elements.
        /// </summary>
        /// <returns>The collection of all secondaries across all timeline elements.</returns>
        public IEnumerable<SecondaryVideoStream> GetSecondaries()
        {
            var mediaFilesPerStream = new HashSet<SecondaryVideoStream>();

            if (TimelineElements != null && TimelineElements.Length > 0)
            {
                foreach (TimelineElement tl in TimelineElements)
                {
                    if (tl.SecondaryStreams != null && tl.SecondaryStreams.Count() > 0)
                    {
                        foreach (SecondaryVideoStream secondaryStream in tl.SecondaryStreams)
                        {
                            if (!mediaFilesPerStream.Contains(secondaryStream))
                            {
                                mediaFilesPerStream.Add(secondaryStream);
                            }
                        }
                    }
                }
            }

            return mediaFilesPerStream;
        }

        /// <summary>
        /// This is used to know if we want to use fast path for the encode.
        /// </summary>
        /// <returns>The file type to fastpath the media file to for each source stream id. Non-null indicates that the source stream can be fast-pathed.</returns>
        public IDictionary<Guid, MediaFileType?> GetFastPathTypes()
        {
            var fastPathTypes = new Dictionary<Guid, MediaFileType?>();

            try
            { 
                // Any failed check inside the try throws, which clears the result, so such a task
                // gets no fast path at all.
                ChkExpect.IsTrue(OutputTypes.Count == 1, "Viewer encode supports only one output type per job.");
                ChkExpect.IsTrue(OutputTypes.FirstOrDefault() == MediaFileType.hls && UseGstreamerForHls, "This logic supports only HLS output request on Granite or later.");
                // Not sure if we need to check the rest for a complete answer, but we still need to do the rest for now, as this special codepath calls it.
                if (TimelineElements.Count() == 1 && MediaFiles.Count() > 0)
                {
                    //only one audio and video stream per media file supported.
                    var timelineElement = TimelineElements.First();
                    MediaFile audioFile = timelineElement.FileAudio;
                    MediaFile videoFile = timelineElement.FileVideo;
                    if (audioFile == null && !string.IsNullOrEmpty(timelineElement.FilePrefix))
                    {
                        audioFile = GetHighestBitrateAudioMediaFile(MediaFile.GetStreamIdFromFilename(timelineElement.FilePrefix));
                        // The chosen file's location is written back only when the element had no
                        // audio filename, which changes the task as a side effect of this query.
                        if (audioFile != null && string.IsNullOrEmpty(timelineElement.FilenameAudio))
                        {
                            timelineElement.FilenameAudio = audioFile.Location;
                        }
                    }
                    if (videoFile == null && !string.IsNullOrEmpty(timelineElement.FilePrefix))
                    {
                        videoFile = GetHighestBitrateVideoMediaFile(MediaFile.GetStreamIdFromFilename(timelineElement.FilePrefix));
                        if (videoFile != null && string.IsNullOrEmpty(timelineElement.FilenameVideo))
                        {
                            timelineElement.FilenameVideo = videoFile.Location;
                        }
                    }
                    ChkExpect.IsTrue(audioFile != null || videoFile != null, "Must have at least one valid audio file or video file");
                    ChkExpect.IsTrue(videoFile == null || audioFile == null || videoFile.ContainerType == audioFile.ContainerType, "Primary stream should either have no audio, no video, or a video that matches the audio type.");

                    var mediaFiles = GetUniquePrimaryStreamMediaFiles();
                    if (mediaFiles.Count() != 0)
                    {
                        // We still want to perform the encode. ENC-361
                        Guid streamId = MediaFile.GetStreamIdFromFilename(timelineElement.FilenameAudio ?? timelineElement.FilenameVideo);
                        if (!DESEncodingRequired)
                        {
                            // A null value is allowed here, and it marks the stream as present but
                            // not fast-pathable.
                            fastPathTypes.Add(streamId, FastPathHelper.GetFastPathOutputType(mediaFiles.First()));
                        }
                    }
                }

                if (TimelineElements.Any() && MediaFiles.Any())
                {
                    // Get all secondary stream IDs and their files
                    // Determine if streams can be fast-path encoded
                    foreach (var te in TimelineElements)
                    {
                        foreach (var secondary in (te.SecondaryStreams ?? Enumerable.Empty<SecondaryVideoStream>()).Where(stream => !stream.ContainsSlides && stream.Filename != null))
                        {
                            Guid secondaryStreamId = MediaFile.GetStreamIdFromFilename(secondary.Filename);
                            var mediaFiles = GetOrderedVideoMediaFiles(secondaryStreamId).ToList();
                            if (mediaFiles.Any() && FastPathHelper.CanBeFastPathed(mediaFiles, MediaQualityLevels, arePrimaries: false))
                            {
                                // The primary entry added above is never overwritten by a
                                // secondary that has the same stream id.
                                if (!fastPathTypes.ContainsKey(secondaryStreamId))
                                {
                                    fastPathTypes.Add(secondaryStreamId, FastPathHelper.GetFastPathOutputType(mediaFiles.First()));
                                }
                            }
                        }
                    }
                }
            }
            catch(Exception e)
            {
                //don't fastpath if there's some exception getting the output type
                fastPathTypes.Clear();
                ApplicationLogger.Log(EventDefinition.EncoderTask_InvalidFastPathCheck, e);
            }
            return fastPathTypes;
        }

        /// <summary>
        /// Returns whether or not all streams can be fastpathed
        /// </summary>
        public bool CanBeFastPathed()
        {
            bool canBeFastPathed = false;

            // dictionary of all streamIDs for all timeline elements and their associated media types
            // switched to a dictionary with a nullable value instead of a hashset of streamIDs
            IDictionary<Guid, MediaFileType?> testFastPathedFiles = GetFastPathTypes();

            if (testFastPathedFiles.Count > 0)
            {
                //presence of a presenter video file is determined off the bitrate of the video file.
                Guid primaryStreamID = MediaFile.GetStreamIdFromFilename(this.TimelineElements.First().FilePrefix);

                // determine if all source presenter streams have been fast-pathed
                canBeFastPathed = testFastPathedFiles.ContainsKey(primaryStreamID) && testFastPathedFiles[primaryStreamID].HasValue;

                // determine if all source secondary streams have been fast-pathed

                // because the MW WCF getEncoderTask call populates media files with an unreliable "MinimumVersion" attribute, indexer gets its secondary media files differently in staging versus production
                // this means that when relying on MW to populate media files, some production media files are not actually fast-path qualified
                // see SECASYNC-2840 for context
                // to make behavior consistent, we need to retrieve all segments of all timelines and re-evaluate if all source secondary streams can be fast-pathed
                foreach (var secondaryStreamFile in GetSecondaries().Where(svs => !svs.ContainsSlides))
                {
                    var secondaryStreamID = MediaFile.GetStreamIdFromFilename(secondaryStreamFile.Filename);
                    // With &=, a single secondary missing from the map or mapped to null turns the
                    // whole result false.
                    canBeFastPathed &= testFastPathedFiles.ContainsKey(secondaryStreamID) && testFastPathedFiles[secondaryStreamID].HasValue;
                }

                // don't fastpath if we need to normalize volume for any of the audio files
                if (canBeFastPathed)
                {
                    foreach (TimelineElement te in TimelineElements)
                    {
                        // Volume normalization needs a re-encode of the audio, so any element with
                        // audio and NormalizeVolume set turns off the fast path.
                        if (te.NormalizeVolume && (te.FilenameAudio != null || te.FileAudio?.Location != null))
                        {
                            canBeFastPathed = false;
                            break;
                        }
                    }
                }
            }
            
            return canBeFastPathed;
        }

        /// <summary>
        /// This is used to see if any primary stream media files  can be fastpathed.
        /// 
        /// This denotes whether or not there will be a Podcast, Download, or OSX podcast.
        /// 
        /// This name is super confusing because IsAnyPrimary fast pathed returns whether or not
        /// any of the primary tracks can be fast pathed.
        /// </summary>
        public bool IsAnyPrimaryFastPathed()
        {
            var canBeFastPathed = false;

            if (TimelineElements.Any())
            {
                var fastPathTypes = GetFastPathTypes();
                if (fastPathTypes.Any())
                {
                    foreach (TimelineElement te in TimelineElements)
                    {
                        MediaFileType? fastPathType;
                        // This lookup is keyed by StreamPublicID, while GetFastPathTypes keys
                        // entries by the stream id parsed from filenames; it matches only where
                        // the two agree.
                        if (fastPathTypes.TryGetValue(te.StreamPublicID, out fastPathType) && fastPathType.HasValue)
                        {
                            canBeFastPathed = true;
                        }
                    }
                }
            }

            return canBeFastPathed;
        }

        #region SECASYNC-1820 - Mezzanine Document Service (File Annotator role).

        public string GetMediaFilenameId(string filepath)
        {
            // Only the prefix, tag and extension are compared, so files in different directories
            // but with the same name and tag are treated as the same media file.
            return Path.GetFileName(MediaTypesHelper.GetFilenamePrefixAndTag(filepath) + Path.GetExtension(filepath));
        }

        #endregion
    }
}
