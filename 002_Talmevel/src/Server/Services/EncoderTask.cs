using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Talmevel.Media;
using Talmevel.Shared;
using Talmevel.Shared.Media;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;
using Talmevel.LoggerLib;

namespace Talmevel.Server.Services
{
    /// <summary>
    /// Encoder task that provides all the information the encoder needs to run one encoding job
    /// </summary>
    [Serializable]
    [DataContract]
    public class EncoderTask
    {
        /// <summary>
        /// This ctor supports XmlSerializer in EncoderHost
        /// </summary>
        public EncoderTask()
        {
        }

        /// <summary>
        /// Setting for filtering media bitrates on copy to or from local scratch space of local PC.
        /// </summary>
        public enum CopySessionFilter
        {
            /// <summary>
            /// Copy all bitrates if present. Default value.
            /// </summary>
            AllBitrates,

            /// <summary>
            /// Only copy highest quality bitrate for the stream.
            /// </summary>
            HighestBitrateOnly,

            /// <summary>
            /// Do not copy any files. All files are expected to exist already at the correct location on disk.
            /// </summary>
            IgnoreAll,
        }

        /// <summary>
        /// Media file parsing mode.
        /// </summary>
        public enum ParseMediaFilesMode
        {
            /// <summary>
            /// Parse all media files.
            /// </summary>
            All,

            /// <summary>
            /// Only parse primary media files.
            /// </summary>
            PrimaryOnly,

            /// <summary>
            /// Only parse secondary media files.
            /// </summary>
            SecondaryOnly,
        }

        /// <summary>
        /// Fast Path encode settings
        /// </summary>
        [Serializable]
        [DataContract]
        public class FastEncodeSettings
        {
            /// <summary>
            /// Audio File ID
            /// </summary>
            [DataMember]
            public Guid AudioPodcastFileId
            {
                get;
                private set;
            }

            /// <summary>
            /// Get Quality Settings foraudio
            /// </summary>
            [DataMember]
            public VideoPodcastSettings QualitySettings
            {
                get;
                private set;
            }

            /// <summary>
            /// TRUE if audio Only, FALSE if audio + video
            /// </summary>
            [DataMember]
            public bool AudioOnly
            {
                get;
                private set;
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="FastEncodeSettings"/> class.
            /// </summary>
            /// <param name="videoPodcastSettings">The video podcast settings.</param>
            /// <param name="audioOnly">if set to <c>true</c> [audio only].</param>
            public FastEncodeSettings(VideoPodcastSettings videoPodcastSettings, bool audioOnly)
            {
                this.AudioOnly = audioOnly;
                // Each instance gets its own audio file ID at construction.
                this.AudioPodcastFileId = TalmevelGuid.NewGuid();
                this.QualitySettings = videoPodcastSettings;
            }
        }

        /// <summary>
        /// Gets or sets the transcription request job ID.
        /// </summary>
        [DataMember]
        public int? TranscriptionRequestJobId { get; set; }

        /// <summary>
        /// Generic clone using XML serialization
        /// </summary>
        public EncoderTask Clone()
        {
            // DataContractSerializer does not run constructors, so the clone keeps the
            // FastPodcastEncodeSettings file ID instead of generating a new one. Only [DataMember]
            // members are copied, and all other state gets its default value.
            EncoderTask clonedEncoderTask = null;

            // The read has to finish inside this block while the scratch folder still holds the
            // file.
            using (ScratchSpace scratch = new ScratchSpace())
            {
                // A new GUID file name keeps concurrent clones in the same scratch space from
                // overwriting each other's file.
                string temporaryFile = Win32.PathCombine(scratch.Path, TalmevelGuid.NewGuid().ToString() + ".xml");

                using (var outputStream = new FileStream(temporaryFile, FileMode.Create))
                {
                    DataContractSerializer serializer = new DataContractSerializer(typeof(EncoderTask));
                    serializer.WriteObject(outputStream, this);
                }

                // The write stream is closed before this open, so the full XML is flushed before
                // it is read back.
                using (var inputStream = new FileStream(temporaryFile, FileMode.Open))
                {
                    DataContractSerializer serializer = new DataContractSerializer(typeof(EncoderTask));
                    clonedEncoderTask = (EncoderTask)serializer.ReadObject(inputStream);
                }
            }

            return clonedEncoderTask;
        }

        /// <summary>
        /// Delivery ID
        /// </summary>
        [DataMember]
        public int DeliveryID;

        /// <summary>
        /// Delivery public ID
        /// </summary>
        [DataMember]
        public Guid DeliveryPublicID;

        /// <summary>
        /// Public ID of the parent session
        /// </summary>
        [DataMember]
        public Guid ParentSessionPublicID;

        /// <summary>
        /// Timeline elements of the job
        /// </summary>
        [DataMember]
        public TimelineElement[] TimelineElements;

        /// <summary>
        /// Requested output types
        /// </summary>
        [DataMember]
        public List<MediaFileType> OutputTypes;

        /// <summary>
        /// Video podcast settings
        /// </summary>
        [DataMember]
        public VideoPodcastSettings VideoPodcastSettings;

        /// <summary>
        /// Settings to use for quality from HTTP transcode
        /// </summary>
        [DataMember]
        public H264EncoderConfigurationSettings VideoEncodeQualitySettings;

        /// <summary>
        /// Settings to use for quality from DES edit transcode
        /// </summary>
        [DataMember]
        public H264EncoderConfigurationSettings EditEncodeQualitySettings;

        /// <summary>
        /// Task type - distinguishes tasks that Encoder may not inspect such as error report emails
        /// </summary>
        [DataMember]
        public Guid TaskType;

        /// <summary>
        /// Setting for allowing slides and secondary tracks in the same HLS segment.
        /// </summary>
        [DataMember]
        public bool AllowSlidesAndSecondaryInSameSegment;

        /// <summary>
        /// Secondary HLS video stream exists already
        /// </summary>
        [DataMember]
        public bool SecondaryEditHLSStreamExists;

        /// <summary>
        /// Content store arguments by ID
        /// </summary>
        [DataMember]
        public Dictionary<Guid, ContentStoreArgumentsWithoutPassword> ContentStoreArguments;

        /// <summary>
        /// Content store arguments overriding the regular ones for debugging
        /// </summary>
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public ContentStoreArgumentsWithoutPassword DebugOverrideContentStoreArguments;

        /// <summary>
        /// Media files of the job
        /// </summary>
        [DataMember]
        public Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media.MediaFile[] MediaFiles;

        /// <summary>
        /// Media quality levels
        /// </summary>
        [DataMember]
        public MediaQualityLevels MediaQualityLevels;

        /// <summary>
        /// VSP video bitrate
        /// </summary>
        [DataMember]
        public int VSPVideoBitrate;

        /// <summary>
        /// Whether to generate streaming versions for podcast and tablet
        /// </summary>
        [DataMember]
        public bool GenerateStreamingVersionsForPodcastAndTablet;

        /// <summary>
        /// Whether to generate download versions for podcast
        /// </summary>
        [DataMember]
        public bool? GenerateDownloadVersionsForPodcast;

        /// <summary>
        /// Whether HLS external audio is enabled
        /// </summary>
        [DataMember]
        public bool EnableHLSExternalAudio;

        /// <summary>
        /// Whether to use GStreamer for HLS
        /// </summary>
        [DataMember]
        public bool UseGstreamerForHls;

        /// <summary>
        /// Whether to use GStreamer for podcast encode
        /// </summary>
        [DataMember]
        public bool UseGstreamerForPodcastEncode;

        /// <summary>
        /// Whether to use GStreamer for viewer encode
        /// </summary>
        [DataMember]
        public bool UseGstreamerForViewerEncode;

        /// <summary>
        /// Whether to use Panr for GStreamer encode
        /// </summary>
        [DataMember]
        public bool UsePanrForGstreamerEncode;

        /// <summary>
        /// Whether to use the new AVC lookahead
        /// </summary>
        [DataMember]
        public bool UseNewAvcLookahead;

        /// <summary>
        /// Fast podcast encode settings
        /// </summary>
        [DataMember]
        public FastEncodeSettings FastPodcastEncodeSettings;

        /// <summary>
        /// Gets all media files for a given stream from the encoder task.
        /// </summary>
        /// <param name="streamId">Stream ID.</param>
        /// <returns>Enumerable of Media Files.</returns>
        public IEnumerable<Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media.MediaFile> GetAllMediaFilesForStream(Guid streamId)
        {
            return MediaFile.GetAllMediaFilesForStream(this.MediaFiles, streamId);
        }

        /// <summary>
        /// Gets all valid media files for a given stream from the encoder task.
        /// </summary>
        /// <param name="streamID">Stream ID.</param>
        /// <returns>Enumerable of Media Files.</returns>
        public IEnumerable<Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media.MediaFile> GetValidMediaFiles(Guid? streamID)
        {
            return MediaFile.GetValidMediaFiles(MediaFiles, streamID);
        }

        /// <summary>
        /// Gets an enumerable list of media files from the task, given a stream Id.
        /// </summary>
        /// <param name="streamID">The Stream ID. Can be null if you want to retrieve all files for all streams.</param>
        /// <returns>List of video media files.</returns>
        public IEnumerable<Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media.MediaFile> GetOrderedVideoMediaFiles(Guid? streamID)
        {
            return MediaFile.GetOrderedVideoMediaFiles(this.MediaFiles, streamID);
        }

        /// <summary>
        /// Gets an enumerable list of media files from the task, given a stream Id.
        /// </summary>
        /// <param name="streamID">The Stream ID. Can be null if you want to retrieve all files for all streams.</param>
        /// <returns>List of audio media files.</returns>
        public IEnumerable<Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media.MediaFile> GetOrderedAudioMediaFiles(Guid? streamID)
        {
            return MediaFile.GetOrderedAudioMediaFiles(this.MediaFiles, streamID);
        }

        /// <summary>
        /// Gets the bitrate of the file with the highest video bitrate.
        /// </summary>
        /// <param name="streamID">The Stream ID. Can be null if you want to retrieve all files for all streams.</param>
        /// <returns>Null if there are no files.</returns>
        public MediaFile GetHighestBitrateVideoMediaFile(Guid? streamID)
        {
            return MediaFile.GetHighestBitrateVideoMediaFile(this.MediaFiles, streamID);
        }

        /// <summary>
        /// Gets the bitrate of the file with the highest audio bitrate.
        /// </summary>
        /// <param name="streamID">The Stream ID. Can be null if you want to retrieve all files for all streams.</param>
        /// <returns>Null if there are no files.</returns>
        public MediaFile GetHighestBitrateAudioMediaFile(Guid? streamID)
        {
            return MediaFile.GetHighestBitrateAudioMediaFile(this.MediaFiles, streamID);
        }

        /// <summary>
        /// Gets a value indicating whether where are audio tracks to be found in this job
        /// </summary>
        public bool HasAudioTracks
        {
            get
            {
                bool foundAudio = false;

                // TimelineElements must be non-null. An empty timeline gives false. Only audio
                // that was detected as Valid and has at least one audio content counts.
                foreach (TimelineElement currentTimelineElement in this.TimelineElements)
                {
                    if ((currentTimelineElement.FileAudio != null)
                        && currentTimelineElement.FileAudio.DetectionResult == DetectionResult.Valid
                        && currentTimelineElement.FileAudio.AudioContents.Count > 0)
                    {
                        foundAudio = true;
                        break;
                    }
                }

                return foundAudio;
            }
        }

        /// <summary>
        /// Gets a value indicating whether there are video tracks to be found in this job.
        /// </summary>
        public bool HasVideoTracks
        {
            get
            {
                bool foundVideo = false;

                // Any secondary stream counts as video, even when the primary video is missing or
                // not Valid.
                foreach (TimelineElement currentTimelineElement in this.TimelineElements)
                {
                    if ((currentTimelineElement.FileVideo != null)
                        && currentTimelineElement.FileVideo.DetectionResult == DetectionResult.Valid
                        && currentTimelineElement.FileVideo.VideoContents.Count > 0)
                    {
                        foundVideo = true;
                        break;
                    }

                    // Check to see if this has any secondaries.  If it does, then it has video - guaranteed.
                    if (currentTimelineElement.SecondaryStreams != null && currentTimelineElement.SecondaryStreams.Length > 0)
                    {
                        foundVideo = true;
                        break;
                    }
                }

                return foundVideo;
            }
        }

        /// <summary>
        /// Tries to find a media stream to swap in for this job.
        /// Names are expected to be Filename_swapaudio.mp4.
        /// </summary>
        /// <param name="originalFilename">Orginal filename requested for swap</param>
        /// <param name="isAudio">True if we are doing audio swap for *_swapmedia, False if we are doing video swap for *_swapmedia</param>
        /// <returns>The swap path if one exists, or null if it dosen't.</returns>
        public static string GetSwapMediaStream(string originalFilename, bool isAudio)
        {
            // The result stays null for a null or empty name or when no candidate exists, and
            // callers then keep the original file.
            string foundInMediaSwapPath = null;
            if (!string.IsNullOrEmpty(originalFilename))
            {
                string fileNameBase = Win32.PathCombine(Win32.GetDirectoryName(originalFilename), Win32.GetFileNameWithoutExtension(originalFilename));

                // The extensions are tried in MediaFileType declaration order, and the first one
                // with any match wins. For "D:\w\lecture.mp4" with isAudio set and extension mp4,
                // the names tried are "D:\w\lecture_swapaudio.mp4" and then
                // "D:\w\lecture_swapmedia.mp4".
                foreach (MediaFileType extension in Enum.GetValues(typeof(MediaFileType)))
                {
                    string mediaSwapFilename = String.Format("{0}_{1}.{2}", fileNameBase, "swapmedia", extension);
                    string mediaSwapSpecificMediaFileName = String.Format("{0}_{1}.{2}", fileNameBase, isAudio ? "swapaudio" : "swapvideo", extension);

                    string swapMediaFilename = null;
                    // For each extension the order is: the exact type-specific name, then the
                    // exact _swapmedia name, then the normalized type-specific name, then the
                    // normalized _swapmedia name.
                    if (Win32.FileExists(mediaSwapSpecificMediaFileName))
                    {
                        // Note that this allows us to use a non-normalized swap media configuration.  This allows us to handle legacy orders without normalizing just the second URI,
                        // but it does mean that if a customer sets up both a _swapvideo.mp4 and a _swapvideo_3.mp4, then we will grab the .mp4 file and not error out on the VALID normalized path.
                        if (MediaFilenameNormalizer.RequiresNormalization(mediaSwapSpecificMediaFileName))
                        {
                            // The name returned is the normalized form, which is not necessarily
                            // the name whose existence was just checked.
                            mediaSwapSpecificMediaFileName = MediaFilenameNormalizer.NormalizeFilename(mediaSwapSpecificMediaFileName, true);
                        }

                        swapMediaFilename = mediaSwapSpecificMediaFileName;
                    }
                    // Legacy fallback - check for any _swapmedia files if we didn't find a _swapmedia file for that type.
                    else if (Win32.FileExists(mediaSwapFilename))
                    {
                        // Non-normalized fallback - we always fall back to non-normalized for _swapmedia, so customers can have a combination setup.
                        // e.g., a normalized _swapmedia_3 and non-normalized _swapmedia.
                        if (MediaFilenameNormalizer.RequiresNormalization(mediaSwapFilename))
                        {
                            mediaSwapFilename = MediaFilenameNormalizer.NormalizeFilename(mediaSwapFilename, true);
                        }

                        swapMediaFilename = mediaSwapFilename;
                    }
                    else
                    {
                        // Given no _swapmedia or specific media swaps, we still attempt to find a type-non-specific swap media stream as a final fallback.
                        if (MediaFilenameNormalizer.RequiresNormalization(mediaSwapSpecificMediaFileName))
                        {
                            mediaSwapSpecificMediaFileName = MediaFilenameNormalizer.NormalizeFilename(mediaSwapSpecificMediaFileName, false);
                            if (Win32.FileExists(mediaSwapSpecificMediaFileName))
                            {
                                swapMediaFilename = mediaSwapSpecificMediaFileName;
                            }
                        }

                        // The normalized _swapmedia name is tried only when the normalized
                        // type-specific name found nothing, so type-specific swaps keep priority.
                        if (MediaFilenameNormalizer.RequiresNormalization(mediaSwapFilename) && string.IsNullOrWhiteSpace(swapMediaFilename))
                        {
                            mediaSwapFilename = MediaFilenameNormalizer.NormalizeFilename(mediaSwapFilename, false);
                            if (Win32.FileExists(mediaSwapFilename))
                            {
                                swapMediaFilename = mediaSwapFilename;
                            }
                        }
                    }

                    if (!string.IsNullOrWhiteSpace(swapMediaFilename))
                    {
                        foundInMediaSwapPath = swapMediaFilename;
                        Logger.Log(EventDefinition.EncoderWrapper_SwapMedia, originalFilename, swapMediaFilename);
                        break;
                    }
                }
            }

            return foundInMediaSwapPath;
        }

        /// <summary>
        /// Repoints one timeline file name at the local copy, or at a swap file if one exists, and
        /// returns the MediaFile that describes it. The caller's name is rewritten through the ref
        /// parameter.
        /// </summary>
        private MediaFile SetupLocalFile(bool isAudio, string basepath, ref string filename)
        {
            MediaFile localFile = null;

            string updatedFilename = filename;

            if (isAudio)
            {
                // The stream ID comes from the relative name before repathing. It must be looked
                // up before updatedFilename becomes the local path.
                localFile = this.GetHighestBitrateAudioMediaFile(MediaFile.GetStreamIdFromFilename(updatedFilename));
            }
            else
            {
                localFile = this.GetHighestBitrateVideoMediaFile(MediaFile.GetStreamIdFromFilename(updatedFilename));
            }

            // The swap lookup below checks files on disk, so it needs the absolute local path and
            // not the relative one.
            updatedFilename = CalculateLocalMediaPath(basepath, updatedFilename);

            ChkExpect.IsTrue(Win32.FileExists(updatedFilename), string.Format("File does not exist at expected location: {0}", updatedFilename));

            // Handle Video Swapping here, audio is handled elsewhere. Note: entire stream may get swapped out in the future
            // Note: there may be a way to make this more abstract - and demarcate the podcast and main edit stream differently
            string mediaSwapMediaFilename = GetSwapMediaStream(updatedFilename, isAudio);
            if (!String.IsNullOrWhiteSpace(mediaSwapMediaFilename))
            {
                updatedFilename = mediaSwapMediaFilename;
                // A swapped file has no detected MediaFile yet, so clearing localFile forces a new
                // entry below.
                localFile = null;
            }

            // If the task has an invalid version of the highest bitrate file
            if (localFile == null || !localFile.IsValidMediaFile)
            {
                // Evict this old "bad" file from the cache key
                IList<MediaFile> cachedMediaFiles = this.MediaFiles.ToList();
                // The new entry starts with DetectionResult.Unknown and no MediaStream. Any entry
                // at the same path is removed first, ignoring case, so each location keeps only
                // one MediaFile.
                localFile = new Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media.MediaFile()
                {
                    MediaStream = null,
                    Location = updatedFilename,
                    DetectionResult = DetectionResult.Unknown
                };
                cachedMediaFiles = cachedMediaFiles.Where(item => !item.Location.Equals(updatedFilename, StringComparison.InvariantCultureIgnoreCase)).ToList();
                cachedMediaFiles.Add(localFile);
                // This replaces the array instead of editing it. Callers that saved the old
                // MediaFiles array or enumerated it earlier do not see the change.
                this.MediaFiles = cachedMediaFiles.ToArray();
            }

            filename = updatedFilename;
            return localFile;
        }

        /// <summary>
        /// Turn all relative file paths into absolute file paths
        /// </summary>
        /// <param name="basepath">Base path to append all relative paths to.</param>
        /// <param name="primaryBitrateFilter">Filtering multiple bitrates of primary/main stream</param>
        /// <param name="secondaryBitrateFilter">Filtering multiple bitrates of any seconday streams</param>
        public void MakeLocal(string basepath, CopySessionFilter primaryBitrateFilter, CopySessionFilter secondaryBitrateFilter)
        {
            // A null timeline gives an empty set, so every media file then falls under the
            // secondary filter.
            HashSet<Guid> primaryStreamIds = this.TimelineElements?.Select(te => te.StreamPublicID).ToHashSet() ?? new HashSet<Guid>();

            // Before we can grab the highest bitrate video file, we need to repath it.
            foreach (MediaFile file in this.MediaFiles)
            {
                // MediaFiles are repathed before the timeline loop. The eviction in SetupLocalFile
                // matches entries by absolute location, so the entries must already hold the same
                // form of path.
                file.Location = CalculateLocalMediaPath(basepath, file.Location);

                // With the highest-bitrate-only or ignore filters, lower bitrates may never have
                // been copied, so only the AllBitrates filter requires every listed file to exist.
                // A stream that is not on the timeline is treated as secondary.
                if ((primaryStreamIds.Contains(file.StreamId) ? primaryBitrateFilter : secondaryBitrateFilter) == CopySessionFilter.AllBitrates)
                {
                    ChkExpect.IsTrue(Win32.FileExists(file.Location), "File does not exist at expected location: " + file.Location);
                }
            }

            // MediaFiles must be non-null, but the timeline may be null, in which case only media
            // file paths are updated.
            if (this.TimelineElements != null)
            {
                foreach (TimelineElement file in this.TimelineElements)
                {
                    if (!string.IsNullOrEmpty(file.FilenameAudio))
                    {
                        // FilenameAudio is passed by ref, so the element ends up holding the local
                        // or swap path rather than the relative one.
                        file.FileAudio = this.SetupLocalFile(true, basepath, ref file.FilenameAudio);
                    }

                    if (!string.IsNullOrEmpty(file.FilenameVideo))
                    {
                        file.FileVideo = this.SetupLocalFile(false, basepath, ref file.FilenameVideo);
                    }

                    if (file.SecondaryStreams != null)
                    {
                        foreach (SecondaryVideoStream file2 in file.SecondaryStreams)
                        {
                            string localSecondaryPath = file2.Filename != null ? CalculateLocalMediaPath(basepath, file2.Filename) : null;

                            // If it is a directory, it is slides (it would be pre-encoded slides or it would have no Filename).
                            if (!Directory.Exists(localSecondaryPath))
                            {
                                // If it is a file, it is short-format slides, so we need to pass the file down.
                                if (File.Exists(localSecondaryPath))
                                {
                                    file2.FileVideo = this.SetupLocalFile(false, basepath, ref file2.Filename);
                                }
                                else if (secondaryBitrateFilter == CopySessionFilter.AllBitrates)
                                {
                                    // A missing secondary file is an error only when all bitrates
                                    // were meant to be copied. Under the other filters it is left
                                    // alone and gets no FileVideo.
                                    throw new FileNotFoundException("The media file did not exist.", file2.Filename);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Work-around for existing bug with MOV files where the encoder chokes on H.263 audio and invalid sample rates
        /// What we do is strip the video stream and just encode the audio. Doesn't matter, because we duplicate the audio into the output (for now)
        /// </summary>
        public void Bug10164WorkAround()
        {
            // The video is dropped only for a .mov whose stream has valid files and none of them
            // has video. With no valid files, the file name is left as it is.
            foreach (TimelineElement te in this.TimelineElements)
            {
                // only .mov
                if (!string.IsNullOrEmpty(te.FilenameVideo)
                    && MediaFileType.mov == MediaTypesHelper.MediaFileTypeFromFilename(te.FilenameVideo))
                {
                    IEnumerable<MediaFile> valids = GetValidMediaFiles(MediaFile.GetStreamIdFromFilename(te.FilenameVideo));

                    if (valids.Any())
                    {
                        // Do we have a valid, non audio only video track?
                        if (!valids.Any(mediaFile => mediaFile.HasVideo))
                        {
                            // Clearing the name leaves the element to be encoded from its audio
                            // alone.
                            te.FilenameVideo = null;
                        }
                    }
                }
            }
        }

        private static string CalculateLocalMediaPath(string basepath, string filepath)
        {
            return Win32.PathCombine(basepath, filepath);
        }

        /// <summary>
        /// Gets a value indicating whether indicates whether DES requires some sort of synchronization of seconday and primary tracks (eg, after segments are setup).
        /// </summary>
        public bool DESEncodingRequired
        {
            get
            {
                bool encodeRequired = false;

                // Only a primary-encoding job with exactly one timeline element and no segments
                // skips DES. Any other podcast type, or two elements, needs DES.
                // VideoPodcastSettings and TimelineElements must be non-null.
                if (this.VideoPodcastSettings.type == VideoPodcastType.PrimaryEncoding && TimelineElements.Count() == 1)
                {
                    if (this.TimelineElements[0].Segments == null || this.TimelineElements[0].Segments.Length < 1)
                    {
                        encodeRequired = false;
                    }
                    else
                    {
                        encodeRequired = true;
                    }
                }
                else
                {
                    encodeRequired = true;
                }

                return encodeRequired;
            }
        }

        /// <summary>
        /// Get the media files, organized by their stream ID.
        /// </summary>
        /// <param name="mode">Mode indicating whether to copy primary, secondary, or all media files.</param>
        /// <returns>The list of media files, organized by stream ID.</returns>
        public IDictionary<Guid, IList<MediaFile>> GetPerStreamMediaFiles(ParseMediaFilesMode mode)
        {
            Dictionary<Guid, IList<MediaFile>> results = new Dictionary<Guid, IList<MediaFile>>();

            // Requires a timeline, and a null MediaFiles fails in the lookups below.
            ChkExpect.IsNotNull(this.TimelineElements);

            foreach (TimelineElement timeableElements in this.TimelineElements)
            {
                if (mode == ParseMediaFilesMode.All || mode == ParseMediaFilesMode.PrimaryOnly)
                {
                    Guid? audioStreamId = null;
                    Guid? videoStreamId = null;

                    if (!String.IsNullOrEmpty(timeableElements.FilenameAudio))
                    {
                        audioStreamId = MediaFile.GetStreamIdFromFilename(timeableElements.FilenameAudio);
                    }

                    if (!String.IsNullOrEmpty(timeableElements.FilenameVideo))
                    {
                        videoStreamId = MediaFile.GetStreamIdFromFilename(timeableElements.FilenameVideo);
                    }

                    // Stream IDs were both set but they were the same
                    if (videoStreamId.HasValue && audioStreamId.HasValue && audioStreamId.Value == videoStreamId.Value)
                    {
                        // When audio and video share a stream, one entry holds all of that
                        // stream's files, in the order GetAllMediaFilesForStream gives them,
                        // rather than separate audio and video lists.
                        if (!results.ContainsKey(videoStreamId.Value))
                        {
                            results.Add(videoStreamId.Value, this.GetAllMediaFilesForStream(audioStreamId.Value).ToList());
                        }
                    }
                    else
                    {
                        if (videoStreamId.HasValue && !results.ContainsKey(videoStreamId.Value))
                        {
                            // Like the secondary branch, a stream that is already a key keeps
                            // its existing entry.
                            results.Add(videoStreamId.Value, this.GetOrderedVideoMediaFiles(videoStreamId.Value).ToList());
                        }

                        if (audioStreamId.HasValue && !results.ContainsKey(audioStreamId.Value))
                        {
                            results.Add(audioStreamId.Value, this.GetOrderedAudioMediaFiles(audioStreamId.Value).ToList());
                        }
                    }
                }

                if (mode == ParseMediaFilesMode.All || mode == ParseMediaFilesMode.SecondaryOnly)
                {
                    if (timeableElements.SecondaryStreams != null)
                    {
                        foreach (SecondaryVideoStream secondaryVideo in timeableElements.SecondaryStreams.Where(stream => !stream.ContainsSlides && stream.Filename != null))
                        {
                            Guid streamId = MediaFile.GetStreamIdFromFilename(secondaryVideo.Filename);

                            if (!results.ContainsKey(streamId))
                            {
                                // A secondary whose stream is already a key keeps the existing
                                // entry. In All mode a secondary that shares a primary stream ID
                                // adds nothing.
                                results.Add(streamId, this.GetOrderedVideoMediaFiles(streamId).ToList());
                            }
                        }
                    }
                }
            }

            return results;
        }

        /// <summary>
        /// Get all unique <c>MediaFile</c>s for streams on this <c>EncoderTask</c>, including audio,
        /// primary, and secondary tracks, with <b>only</b> unique tracks.
        /// </summary>
        public IEnumerable<Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media.MediaFile> GetUniquePrimaryStreamMediaFiles()
        {
            IDictionary<Guid, IList<MediaFile>> perStreamMediaFiles = this.GetPerStreamMediaFiles(ParseMediaFilesMode.PrimaryOnly);

            // Net count == 1 is a check for fast path.
            if (perStreamMediaFiles.Count == 1)
            {
                // Exactly one entry is needed. Audio and video in separate streams give two
                // entries, which returns an empty list and means no primary fast path.
                return perStreamMediaFiles.ElementAt(0).Value;
            }
            else
            {
                return new List<MediaFile> { };
            }
        }

        /// <summary>
        /// Get all unique <c>MediaFile</c>s for stream on this <c>EncoderTask</c>, including audio,
        /// primary, and secondary tracks, with <b>only</b> unique tracks.
        /// </summary>
        public IEnumerable<Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media.MediaFile> GetSecondaryStreamMediaFiles()
        {
            IDictionary<Guid, IList<MediaFile>> allStreamPerStreamMediaFiles = this.GetPerStreamMediaFiles(ParseMediaFilesMode.SecondaryOnly);

            // Files are removed as duplicates by MediaFile equality, and the set's order is not
            // guaranteed.
            HashSet<MediaFile> mediaFiles = new HashSet<MediaFile>();

            foreach (KeyValuePair<Guid, IList<MediaFile>> kvp in allStreamPerStreamMediaFiles)
            {
                foreach (MediaFile file in kvp.Value)
                {
                    if (!mediaFiles.Contains(file))
                    {
                        mediaFiles.Add(file);
                    }
                }
            }

            return mediaFiles;
        }

        /// <summary>
        /// Get all the SecondaryVideoStreams
        /// </summary>
        /// <returns>An enumerable list of SecondaryVideoStreams.</returns>
        public IEnumerable<SecondaryVideoStream> GetSecondaries()
        {
            // An empty or null timeline gives an empty set. A secondary that appears on several
            // elements is returned once, by SecondaryVideoStream equality.
            HashSet<SecondaryVideoStream> secondaries = new HashSet<SecondaryVideoStream>();

            if (this.TimelineElements != null && this.TimelineElements.Length > 0)
            {
                foreach (var t in this.TimelineElements)
                {
                    if (t.SecondaryStreams != null && t.SecondaryStreams.Count() > 0)
                    {
                        foreach (SecondaryVideoStream item in t.SecondaryStreams)
                        {
                            if (!secondaries.Contains(item))
                            {
                                secondaries.Add(item);
                            }
                        }
                    }
                }
            }

            return secondaries;
        }

        /// <summary>
        /// Gets the fast path output types for all the StreamIds.
        /// </summary>
        public IDictionary<Guid, MediaFileType?> GetFastPathTypes()
        {
            // the ID return type to the output type
            Dictionary<Guid, MediaFileType?> output = new Dictionary<Guid, MediaFileType?>();
            try
            {
                // A job with several output types, or a non-HLS output, fails here and so returns
                // an empty dictionary.
                ChkExpect.IsTrue(OutputTypes.Count == 1, "Viewer encode supports only one output type per job.");
                ChkExpect.IsTrue(OutputTypes.FirstOrDefault() == MediaFileType.hls, "This logic supports only HLS output request on Granite or later.");
                // Timelines with more than one element return an empty dictionary without raising
                // an error.
                if (TimelineElements.Count() == 1 && MediaFiles.Count() > 0)
                {
                    // Encoder only supports one filename on a timeline element. This is already validated in the Edit service.
                    TimelineElement primaryTimeline = TimelineElements.FirstOrDefault();

                    MediaFile primaryAudio = primaryTimeline.FileAudio;
                    MediaFile primaryVideo = primaryTimeline.FileVideo;

                    if (primaryAudio == null && !String.IsNullOrEmpty(primaryTimeline.FilePrefix))
                    {
                        primaryAudio = this.GetHighestBitrateAudioMediaFile(MediaFile.GetStreamIdFromFilename(primaryTimeline.FilePrefix));

                        if (primaryAudio != null && String.IsNullOrEmpty(primaryTimeline.FilenameAudio))
                        {
                            // Calling this method changes the task. When the first timeline
                            // element has no audio file name, it is filled in from the
                            // highest-bitrate audio file of the FilePrefix stream. CanBeFastPathed
                            // and IsAnyPrimaryFastPathed therefore leave this change behind.
                            primaryTimeline.FilenameAudio = primaryAudio.Location;
                        }
                    }

                    if (primaryVideo == null && !String.IsNullOrEmpty(primaryTimeline.FilePrefix))
                    {
                        primaryVideo = this.GetHighestBitrateVideoMediaFile(MediaFile.GetStreamIdFromFilename(primaryTimeline.FilePrefix));

                        if (primaryVideo != null && String.IsNullOrEmpty(primaryTimeline.FilenameVideo))
                        {
                            primaryTimeline.FilenameVideo = primaryVideo.Location;
                        }
                    }

                    ChkExpect.IsTrue(primaryAudio != null || primaryVideo != null, "Must have at least one valid audio file or video file");
                    // For example, a primary with an mp4 video and an mp4 audio passes, while an
                    // mp4 video with a different audio container fails and disables fast path.
                    ChkExpect.IsTrue(primaryAudio == null || primaryVideo == null || primaryVideo.ContainerType == primaryAudio.ContainerType , "Primary stream should either have no audio, no video, or a video that matches the audio type.");

                    IEnumerable<MediaFile> primaryStreamMediaFiles = GetUniquePrimaryStreamMediaFiles();

                    // Get the Fast Path information for all primary stream files if there are any.
                    if (primaryStreamMediaFiles.Count() != 0)
                    {
                        // This ID comes from FilenameAudio, or FilenameVideo when that is null,
                        // after the fill-in above. CanBeFastPathed looks the primary up by
                        // FilePrefix instead, so both must give the same stream ID for it to
                        // return true.
                        Guid id = MediaFile.GetStreamIdFromFilename(TimelineElements.First().FilenameAudio ?? TimelineElements.First().FilenameVideo);

                        // DES should only run on Segments. If the segments exist, it should use the Segment pipeline instead.
                        if (!DESEncodingRequired && FastPathHelper.CanBeFastPathed(primaryStreamMediaFiles, MediaQualityLevels, true))
                        {
                            // The output type comes from the first file only. FastPathHelper
                            // decides whether that file stands for the whole stream.
                            output.Add(id, FastPathHelper.GetFastPathOutputType(primaryStreamMediaFiles.First()));
                        }
                    }

                    IDictionary<Guid, IList<MediaFile>> secondaryStreamFilesDictionary = GetPerStreamMediaFiles(ParseMediaFilesMode.SecondaryOnly);

                    foreach (KeyValuePair<Guid, IList<MediaFile>> kvp in secondaryStreamFilesDictionary)
                    {
                        // Fast Path only supports one bitrate per stream.
                        if (kvp.Value.Any() && FastPathHelper.CanBeFastPathed(kvp.Value, MediaQualityLevels, false))
                        {
                            // If a secondary stream ID equals the primary ID, this Add throws and
                            // the whole result is cleared.
                            output.Add(kvp.Key, FastPathHelper.GetFastPathOutputType(kvp.Value.First()));
                        }
                    }
                }
            }
            catch (Exception err)
            {
                // If anything fails in the blocks above, then clear the output and don't bother fast pathing.
                output.Clear();
                // Any exception in the try block ends up here, including a failed ChkExpect, a
                // null collection or a duplicate key in output.Add. A half-built result would look
                // like a partial fast path, so it is emptied and the job is fully encoded.
                Logger.Log(EventDefinition.EncoderTask_InvalidFastPathCheck, err);
            }

            return output;
        }

        /// <summary>
        /// Determines whether this job can be Fast Pathed - the video files must be of the correct bitrate
        /// and the audio files must be of the correct bitrate.
        /// </summary>
        /// <returns>If the output video files match MediaQualitySettings, it will return True, otherwise False.</returns>
        public bool CanBeFastPathed()
        {
            bool att = false;

            IDictionary<Guid, MediaFileType?> streamTypes = GetFastPathTypes();

            // An empty dictionary means GetFastPathTypes failed or found nothing, so the answer
            // stays false.
            if (streamTypes.Count > 0)
            {
                // Should only be one streamId at a time.
                Guid primaryId = MediaFile.GetStreamIdFromFilename(TimelineElements.First().FilePrefix);
                // A key with a null output type counts as not fast-pathable, the same as a missing
                // key.
                att = streamTypes.ContainsKey(primaryId) && streamTypes[primaryId] != null;

                // Verify that all Secondary Streams are valid.
                foreach (SecondaryVideoStream svs in GetSecondaries().Where(svs => !svs.ContainsSlides))
                {
                    Guid secondaryId = MediaFile.GetStreamIdFromFilename(svs.Filename);
                    // Every non-slide secondary must have a non-null output type, or the whole job
                    // is not fast-pathed. Slides never block a fast path.
                    att = att && (streamTypes.ContainsKey(secondaryId) && streamTypes[secondaryId] != null);
                }
            }

            return att;
        }

        /// <summary>
        /// Determines whether any primary stream in this job can be fast pathed.
        /// </summary>
        /// <returns>True if any primary stream is fast pathed, False otherwise.</returns>
        public bool IsAnyPrimaryFastPathed()
        {
            bool att = false;

            // TimelineElements must be non-null.
            if (TimelineElements.Any())
            {
                var primaryIds = new List<Guid>();

                foreach (TimelineElement tElement in TimelineElements)
                {
                    primaryIds.Add(tElement.StreamPublicID);
                }

                foreach (Guid id in primaryIds)
                {
                    // Each call also runs the filename fill-in in GetFastPathTypes on the first
                    // timeline element.
                    var streamTypes = GetFastPathTypes();

                     if (streamTypes.Any() && streamTypes.ContainsKey(primaryIds.First()))
                    {
                        if (streamTypes[primaryIds.First()] != null)
                        {
                            att = true;
                        }
                    }
                }
            }

            return att;
        }

    }
}
