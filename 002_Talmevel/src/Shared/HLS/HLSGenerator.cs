using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Talmevel.Shared.Helpers;
using System.Runtime.Serialization;

namespace Talmevel.Shared.HLS
{
    public static class HLSGenerator
    {
        #region Private data

        //The following are used in creating the master index
        private static Dictionary<string, string> audioProfiles = new Dictionary<string, string>() {
            { "AAC-LC",  "mp4a.40.2" },
            { "HE-AAC",  "mp4a.40.5" },
            { "MP3",     "mp4a.40.34" }
        };

        //This is the named group of audio renditions we use in the playlist to represent the embedded tracks
        private static string audioGroupName = "audio";
        private static string subtitleGroupName = "subs";
        private static string subtitleSubdirectoryName = "subtitles";

        private static Encoding defaultEncoding = new UTF8Encoding(false);
        private static int defaultStreamBufferSize = 1024;
        #endregion
        #region Stream management
        public struct StreamInfo
        {
            public string StreamId;
            public string AudioProfile;
            public byte? H264Profile;
            public byte? H264Level;
            public int TotalBandwidth;
            public int VideoWidth;
            public int VideoHeight;

            public StreamInfo(string streamId, string audioProfile, byte? h264Profile, byte? h264Level, int totalBandwidth, int videoWidth, int videoHeight)
            {
                this.StreamId = streamId;
                this.AudioProfile = audioProfile;
                this.H264Profile = h264Profile;
                this.H264Level = h264Level;
                this.TotalBandwidth = totalBandwidth;
                this.VideoWidth = videoWidth;
                this.VideoHeight = videoHeight;
            }
        }

        /// <summary>
        /// Creates an HLS Master Index based on passed information about streams
        /// </summary>
        /// <param name="streamsOriginal"></param>
        /// <param name="output"></param>
        /// <param name="streamIndexRelativePathFormat"></param>
        /// <param name="overrideH264Level"></param>
        public static void CreateMasterIndex(StreamInfo[] streamsOriginal, Stream output, string streamIndexRelativePathFormat, byte? overrideH264Level)
        {
            bool audioSeperatelyPackaged = false;

            // Streams are sorted by descending bandwidth, so the highest-bandwidth variant is
            // listed first.
            List<StreamInfo> streams = streamsOriginal.OrderByDescending(si => si.TotalBandwidth).ToList();

            var videoPlaylists = streams.Where(s => s.H264Profile.HasValue);
            // Audio-only streams are those with an audio profile but no H.264 profile.
            var audioOnlyPlaylists = streams.Where(s => !string.IsNullOrWhiteSpace(s.AudioProfile) && !s.H264Profile.HasValue);

            using (var writer = new StreamWriter(output, defaultEncoding, defaultStreamBufferSize, true))
            {
                writer.WriteLine("#EXTM3U");

                //If we have a separate audio track, write that one out
                //The assumption at this time is that this is separate because it is higher quality than the embedded because it has other codecs
                //If there's more than one, you'll need to add support... iOS only supports a single audio track anyway
                if (audioOnlyPlaylists.Any() && videoPlaylists.Any())
                {
                    //If we have one, remove the stream from the list (because segments for this are embedded in other dependent tracks, or used for padding other streams)
                    var externalAudioSources = audioOnlyPlaylists.Where(s => !s.H264Profile.HasValue);
                    if (externalAudioSources.Count() != 1)
                    {
                        throw new HLSGeneratorException("Only one external audio track is supported at this time");
                    }

                    StreamInfo streamInfoToRemove = externalAudioSources.First();

                    writer.WriteLine("#EXT-X-MEDIA:TYPE=AUDIO,GROUP-ID=\"{0}\",NAME=\"audioDefault\",LANGUAGE=\"default\",AUTOSELECT=YES,DEFAULT=YES,URI=\"{1}\"",
                        audioGroupName, String.Format(streamIndexRelativePathFormat, streamInfoToRemove.StreamId));

                    // The stream is removed after its MEDIA line is written. Otherwise it would
                    // also appear as a variant.
                    streams.Remove(streamInfoToRemove);

                    // Remember this so we can add the AUDIO tag for video streams.
                    audioSeperatelyPackaged = true;
                }

                foreach (StreamInfo stream in streams)
                {
                    string audio = null;
                    // Audio profiles not in the table are treated as having no audio codec. They
                    // are left out of CODECS.
                    bool audioProfileValid = !string.IsNullOrEmpty(stream.AudioProfile) && audioProfiles.TryGetValue(stream.AudioProfile, out audio);

                    string video = null;
                    // A non-null override level replaces every stream's own level.
                    bool h264ProfileValid = TryGetVideoCodec(stream.H264Profile, overrideH264Level ?? stream.H264Level, out video);

                    // A stream with neither a known audio codec nor a complete video profile and
                    // level cannot be described, so it fails the whole index.
                    if (!audioProfileValid && !h264ProfileValid)
                    {
                        throw new HLSGeneratorException("No stream exists.");
                    }

                    writer.Write("#EXT-X-STREAM-INF:PROGRAM-ID=1");

                    writer.Write(String.Format(",BANDWIDTH={0}", stream.TotalBandwidth));
                    if (h264ProfileValid && audioProfileValid)
                    {
                        writer.Write(String.Format(",CODECS=\"{0},{1}\"", video, audio));
                    }
                    else if (h264ProfileValid)
                    {
                        writer.Write(String.Format(",CODECS=\"{0}\"", video));
                    }
                    else // audioProfileValid
                    {
                        writer.Write(String.Format(",CODECS=\"{0}\"", audio));
                    }

                    //Specify resolution if we have video
                    if (h264ProfileValid)
                    {
                        writer.Write(String.Format(",RESOLUTION={0}x{1}", stream.VideoWidth, stream.VideoHeight));
                    }

                    //Specify external audio is present
                    if (audioSeperatelyPackaged)
                    {
                        writer.Write(",AUDIO=\"{0}\"", audioGroupName);
                    }
                    
                    // Every variant starts with CLOSED-CAPTIONS=NONE.
                    // UpdateHLSMasterManifestWithSubtitles later swaps this marker for the
                    // subtitle group.
                    writer.WriteLine(",CLOSED-CAPTIONS=NONE");
                    writer.WriteLine(String.Format(streamIndexRelativePathFormat, stream.StreamId));
                }
            }
        }

        #endregion

        #region Parsing/Writing HLS streams
        public static void GenerateStreamIndex(Stream output, Int32 sequence, int[] segmentDurationHNS, string segmentRelativePathFormat)
        {
            GenerateStreamIndex(output, sequence, 0, segmentDurationHNS, segmentRelativePathFormat, null, null, null);
        }

        public static void GenerateStreamIndex(Stream output, Int32 sequence, int targetDurationHNS, int[] segmentDurationHNS,
            string segmentRelativePathFormat, int[] alternativeStreamId, string alternativeSegmentRelativePathFormat, string fillerSegmentRelativePath)
        {
            // The last segment number is sequence, so at most sequence + 1 segments can be listed.
            // A longer list would make the first segment number negative.
            if (segmentDurationHNS.Length > sequence + 1)
            {
                throw new HLSGeneratorException("Failed to create stream index because segment list has wrong number of entries.");
            }
            if (alternativeStreamId != null)
            {
                // Each segment needs exactly one alternative-stream entry. A negative entry means
                // the segment comes from the main stream.
                if (alternativeStreamId.Length > sequence + 1 || alternativeStreamId.Length != segmentDurationHNS.Length)
                {
                    throw new HLSGeneratorException("Failed to create stream index because alternative stream list has wrong number of entries.");
                }
            }
            if (alternativeStreamId != null && string.IsNullOrEmpty(alternativeSegmentRelativePathFormat))
            {
                throw new HLSGeneratorException("alternativeSegmentRelativePathFormat must be provided.");
            }

            using (var writer = new StreamWriter(output, defaultEncoding, defaultStreamBufferSize, true))
            {
                writer.WriteLine("#EXTM3U");
                writer.WriteLine("#EXT-X-PLAYLIST-TYPE:EVENT");
                const int secondsHNS = 10000000;
                // Durations are in 100-nanosecond units. With no target given, the longest segment
                // sets the target. Example: a longest segment of 62,000,000 gives 6.2 s, written
                // as TARGETDURATION 7. An empty duration array throws here.
                double firstSegmentDuration = targetDurationHNS == 0 ? segmentDurationHNS.Max() / (Double)secondsHNS : targetDurationHNS / (Double)secondsHNS;
                writer.WriteLine("#EXT-X-TARGETDURATION:" + (Math.Ceiling(firstSegmentDuration)).ToString("F0"));
                writer.WriteLine("#EXT-X-VERSION:3");
                // Using live-style manifests for event archive playback as it allows us to support sliding windows of availability.
                // See http://devimages.apple.com.edgekey.net/streaming/examples/progressive/fragmented_mp4/v3/hls_fmp4_spec.pdf #3.5
                writer.WriteLine("#EXT-X-MEDIA-SEQUENCE:0");

                int lastIndex = sequence;
                // Segment numbers run contiguously and end at sequence. Example: sequence 9 with 4
                // durations gives segments 6 to 9. The length check above keeps firstIndex at zero
                // or more.
                int firstIndex = sequence + 1 - segmentDurationHNS.Length;
                // type: 0 - video, 1 - alternative, 2 - filler
                int currentType = -1;
                for (int i = firstIndex; i <= lastIndex; ++i)
                {
                    // A discontinuity is written only when the segment source changes between
                    // main, alternative and filler. The first segment never gets one.
                    bool discontinuityPending = i > firstIndex && currentType > -1;
                    // A negative duration marks a filler segment. Filler is always listed with the
                    // target duration, not its own length.
                    if (segmentDurationHNS[i - firstIndex] < 0)
                    {
                        // Filler
                        if (discontinuityPending && currentType != 2)
                        {
                            writer.WriteLine("#EXT-X-DISCONTINUITY");
                        }
                        currentType = 2;
                        // InvariantCulture keeps the decimal point a '.', whatever the server
                        // locale.
                        writer.WriteLine(String.Format(CultureInfo.InvariantCulture, "#EXTINF:{0:f7},", firstSegmentDuration));
                        writer.WriteLine(fillerSegmentRelativePath);
                    }
                    else
                    {
                        double durationSeconds = segmentDurationHNS[i - firstIndex] / (Double)secondsHNS;
                        writer.WriteLine(String.Format(CultureInfo.InvariantCulture, "#EXTINF:{0:f7},", durationSeconds));
                        if (alternativeStreamId != null && alternativeStreamId[i - firstIndex] >= 0)
                        {
                            if (discontinuityPending && currentType != 1)
                            {
                                writer.WriteLine("#EXT-X-DISCONTINUITY");
                            }
                            currentType = 1;
                            writer.WriteLine(String.Format(alternativeSegmentRelativePathFormat,
                                alternativeStreamId[i - firstIndex], i));
                        }
                        else
                        {
                            if (discontinuityPending && currentType != 0)
                            {
                                writer.WriteLine("#EXT-X-DISCONTINUITY");
                            }
                            currentType = 0;
                            writer.WriteLine(String.Format(segmentRelativePathFormat, i));
                        }
                    }
                }

                writer.Flush();
            }
        }

        private static bool TryGetVideoCodec(byte? h264Profile, byte? h264Level, out string videoCodec)
        {
            bool videoProfileFound = false;
            videoCodec = null;
            if (h264Profile.HasValue && h264Level.HasValue)
            {
                // A profile and level of zero together fall back to Main profile, level 4.2.
                // Example: this gives "avc1.4d002a".
                if ((int)h264Profile == 0 && (int)h264Level == 0)
                {
                    h264Profile = 0x4D;  
                    h264Level = 0x2A; // Main profile, Level 4.2. See ISO 14496-10 (ITU-T H.264 Section 7.3.2.1.1).
                }
                // The middle byte, the constraint flags, is always written as 00.
                videoCodec = String.Format("avc1.{0:x2}00{1:x2}", h264Profile, h264Level);
                videoProfileFound = true;
            }

            return videoProfileFound;
        }

        /// <summary>
        /// Takes a stream of raw media samples with a format described below and generates a single HLS
        /// segment (MPEG-TS stream maybe isn't the different terminology they use at Apple) for those
        /// samples which is equivalent to them being taken from a real live broadcast To package into
        /// HLS it is necessary to generate MPEG-TS packets (identical format to DVD video). The Raw format supported by
        /// this method is the same as H264 stream source data format, except that each streamsample
        /// includes a little bit of extra header information (and a whole header at the start)
        /// 
        /// Header is:
        /// 1 byte has video
        /// 1 byte audio profile (non-zero when audio is present)
        /// 1 byte h264 profile
        /// 1 byte audio configuration
        /// Int32 Extra Configuration Count (integer number of 32-bit values)
        /// Bytes ...  ExtraConfiguration values
        /// 
        /// Format of each block is:
        /// UInt32 size in the low 30 bits, key frame in the top bit
        /// Int64 timestamp
        /// 8 bytes of reserved crap
        /// bytes
        /// </summary>
        /// <param name="input"></param>
        /// <param name="output"></param>
        /// <param name="sequence"></param>
        public static void GenerateSegmentFromRawSamples(Stream input, Stream output, int sequence)
        {
            // Disposing the reader also disposes the input stream.
            using (BinaryReader reader = new BinaryReader(input))
            {
                bool hasVideo = reader.ReadByte() > 0;
                byte audioProfile = reader.ReadByte();
                bool hasAudio = audioProfile > 0;
                byte h264Profile = reader.ReadByte();

                reader.ReadByte(); // read (mpeg4ObjectType, multiChannelAudioConfig,j) from HLSStreamProcessor.cs
                var metaValue = reader.ReadInt32(); // Read extended configuration metadata. (samplingFrequencyIndex,audioObjectType,h264Version,h264Configuration)
                // The count is in 32-bit values, so it is multiplied by 4 to get bytes. The
                // metadata is read only to skip past it.
                var metaCount = metaValue * 4;
                if (metaCount > 0)
                {
                    byte[] metaData = new byte[metaCount];
                    reader.Read(metaData, 0, metaCount);
                }

                using (TSMuxer muxer = new TSMuxer(hasVideo, hasAudio, audioProfile, h264Profile, sequence, output))
                {
                    while (reader.BaseStream.Position != reader.BaseStream.Length)
                    {
                        bool isKeyFrame = false;
                        Int32 packetLength = 0;
                        byte[] bytes = null;
                        Int64 timestamp;
                        try
                        {
                            UInt32 length = reader.ReadUInt32();
                            // The top bit flags a key frame. The size is taken from the low 30
                            // bits, so bit 30 is ignored.
                            isKeyFrame = (length & 0x80000000) != 0;
                            packetLength = (int)(length & 0x3FFFFFFF);
                            timestamp = reader.ReadInt64();
                            // skip 8 bytes of reserved crap
                            reader.ReadBytes(8);
                            bytes = reader.ReadBytes(packetLength);
                        }
                        catch (System.IO.EndOfStreamException)
                        {
                            throw new HLSGeneratorException("Failed to read a sample, packet had fewer bytes than expected");
                        }

                        // ReadBytes returns fewer bytes at end of stream instead of throwing. This
                        // check catches a truncated final sample.
                        if (bytes.Length != packetLength)
                        {
                            throw new HLSGeneratorException("Failed to read expected bytes. Expected={0}, Actual={1}", packetLength, bytes.Length);
                        }

                        muxer.PutSample(isKeyFrame, timestamp, bytes);
                    }

                    muxer.Close();
                }
            }
        }

        public static bool OverrideMasterManifestH264Level(string masterManifestPath, byte? h264OverrideLevel)
        {
            bool forceH264Level = false;
            string[] content = System.IO.File.ReadAllLines(masterManifestPath);
            // The codec group captures the hex after "avc1." up to the comma or closing quote. Its first
            // two characters are taken as the profile byte.
            string matchForH264ProfileAndLevel = @"(?:CODECS=""avc1\.)(?<codec>[0-9a-z]+)[,""]";

            //overwrite with the same file once every line has been processed
            using (StringWriter Writer = new StringWriter())
            {
                foreach (string currentline in content)
                {
                    //replace the codec parameter with our constant overrided for overrides
                    string modifiedline = currentline;
                    Match match = Regex.Match(modifiedline,matchForH264ProfileAndLevel,RegexOptions.IgnoreCase);
                    if(match.Success)
                    {
                        string originalCodec = match.Groups["codec"].Value;
                        string videoCodec;
                        // A null override level makes TryGetVideoCodec fail, which fails this
                        // check.
                        ChkExpect.IsTrue(TryGetVideoCodec(Convert.ToByte(originalCodec.Substring(0,2),16),h264OverrideLevel,out videoCodec));
                        ChkExpect.IsTrue(videoCodec.StartsWith("avc1.",StringComparison.OrdinalIgnoreCase));
                        //remove the avc1.* since we put in other codecs info as well.
                        videoCodec = StringHelpers.SubstringAfterCharacter(videoCodec,'.');
                        //replace the part codec part of the playlist with the overriden codec part.
                        modifiedline = modifiedline.Remove(match.Groups["codec"].Index,originalCodec.Length);
                        modifiedline = modifiedline.Insert(match.Groups["codec"].Index,videoCodec);
                        forceH264Level = true;
                    }
                    Writer.WriteLine(modifiedline);
                }
                System.IO.File.WriteAllText(masterManifestPath, Writer.ToString());
            }

            return forceH264Level;
        }

        public static void CompleteStreamIndex(Stream input, Stream output)
        {
            // The input is copied as is, from its current position. ENDLIST is then appended, and
            // output is left open.
            input.CopyTo(output);

            using (var writer = new StreamWriter(output, defaultEncoding, defaultStreamBufferSize, true))
            {
                writer.WriteLine("#EXT-X-ENDLIST");
                writer.Flush();
            }
        }

        public static void UpdateHLSMasterManifestWithSubtitles(string masterManifestPath, string subtitleManifestPath)
        {
            ChkArg.IsTrue(Win32.FileExists(masterManifestPath), "UpdateHLSMasterManifestWithSubtitles: masterManifestPath must exist");

            string subtitleGroupString = string.Format("SUBTITLES=\"{0}\"", subtitleGroupName);
            List<string> fileContents = System.IO.File.ReadAllLines(masterManifestPath).ToList();

            // Get indexes for all lines containing subtitle groups
            List<string> existingSubtitleGroupLines = fileContents.Where(line => line.StartsWith("#EXT-X-MEDIA:", StringComparison.OrdinalIgnoreCase) && line.IndexOf("TYPE=SUBTITLES", StringComparison.OrdinalIgnoreCase) != -1).ToList();
            List<string> streamInfLines = fileContents.Where(line => line.StartsWith("#EXT-X-STREAM-INF:", StringComparison.OrdinalIgnoreCase)).ToList();
            // Each variant must already carry either the subtitle group or CLOSED-CAPTIONS=NONE.
            // Those two markers are the only ones the code below rewrites.
            ChkExpect.AreEqual(streamInfLines.Where(stream => stream.IndexOf(subtitleGroupString, StringComparison.OrdinalIgnoreCase) != -1 || stream.IndexOf("CLOSED-CAPTIONS=NONE", StringComparison.OrdinalIgnoreCase) != -1).Count(), streamInfLines.Count, "UpdateHLSMasterManifestWithSubtitles expects every stream to either have subtitles set to the default group or off");

            //if subtitles exist
            if (!String.IsNullOrEmpty(subtitleManifestPath))
            {
                // replace stream lines
                // does not affect #EXT-X-MEDIA lines.
                List<string> newFileContent = new List<string>();
                foreach (string line in fileContents)
                {
                    // if missing "subtitles, it's a stream
                    if (line.IndexOf(subtitleGroupString, StringComparison.OrdinalIgnoreCase) == -1 || line.IndexOf("CLOSED-CAPTIONS=NONE", StringComparison.OrdinalIgnoreCase) != -1)
                    {
                        // This rejects a line that names some other SUBTITLES group.
                        ChkExpect.IsFalse(line.IndexOf(subtitleGroupString, StringComparison.OrdinalIgnoreCase) == -1 && line.IndexOf("SUBTITLES=", StringComparison.OrdinalIgnoreCase) != -1);
                        string newLine = line.Replace("CLOSED-CAPTIONS=NONE", subtitleGroupString);
                        newFileContent.Add(newLine);
                    }
                    else
                    {
                        newFileContent.Add(line);
                    }
                }

                string subtitleLine = string.Format("#EXT-X-MEDIA:TYPE=SUBTITLES,GROUP-ID=\"subs\",NAME=\"Default\",DEFAULT=YES,AUTOSELECT=YES,FORCED=NO,LANGUAGE=\"en\",CHARACTERISTICS=\"public.accessibility.transcribes-spoken-dialog\"" + ",URI=\"{0}\"",
                                                    Win32.RelativePath(subtitleManifestPath, Win32.GetDirectoryName(masterManifestPath)).Replace('\\', '/'));
                // always insert the new line for the subtitles
                newFileContent.RemoveAll(existing => existingSubtitleGroupLines.Contains(existing));
                newFileContent.Insert(1, subtitleLine);
                fileContents = newFileContent;
            }
            // if no subtitles, remove from fileContents
            else if (existingSubtitleGroupLines.Any())
            {
                // Remove subtitle groups
                foreach (string line in existingSubtitleGroupLines)
                {
                    fileContents.Remove(line);
                }

                foreach (string line in streamInfLines.Where(line => line.IndexOf(subtitleGroupString, StringComparison.OrdinalIgnoreCase) != -1).ToList())
                {
                    // The line is put back at its old index, so the variant stays paired with the
                    // URI line after it.
                    int lineIndex = fileContents.IndexOf(line);
                    fileContents.Remove(line);
                    string newLine = line.Replace(subtitleGroupString, "CLOSED-CAPTIONS=NONE");
                    fileContents.Insert(lineIndex, newLine);
                }

                // Removing subtitles also deletes the subtitles folder next to the master
                // playlist.
                Win32.DeletePath(Win32.PathCombine(Win32.GetDirectoryName(masterManifestPath), subtitleSubdirectoryName));
            }

            System.IO.File.WriteAllLines(masterManifestPath, fileContents);
        }
        #endregion

        #region Subtitle manifest generation
        /// <summary>
        /// Segment captions into buckets, write each bucket to its own webvtt file, and write a manifest that points to all of the documents.
        /// </summary>
        /// <param name="outputPath"></param>
        public static string SegmentVTT(string outputPath, IEnumerable<Tuple<double, string>> captions, bool VOD)
        {
            int bucketDurationSeconds = 30;
            ChkExpect.IsTrue(Win32.DirectoryExists(outputPath));

            string subtitleDirectory = Win32.PathCombine(outputPath, subtitleSubdirectoryName);
            Win32.CreateDirectory(subtitleDirectory);

            List<Tuple<string, int>> serializedCaptionFiles = new List<Tuple<string, int>>();

            // Max throws when there are no captions, so at least one caption is required.
            double maxTimestamp = captions.Max(caption => caption.Item1);
            // The buckets cover 0 up to the last caption. Example: a max of 65 s gives (65+30)/30
            // = 3 buckets, ending at 90 s. Empty buckets still get a file.
            for (int i = 0; i < (int)((maxTimestamp + bucketDurationSeconds) / bucketDurationSeconds); ++i)
            {
                string subtitleSegmentPath = Win32.PathCombine(subtitleDirectory, string.Format("{0}.webvtt", i.ToString("D8")));
                double startTime = i * bucketDurationSeconds;
                double endTime = startTime + bucketDurationSeconds;

                var captionsForBucket = captions.Where(caption => caption.Item1 >= startTime && caption.Item1 < endTime).OrderBy(caption => caption.Item1);
                using (var fileStream = File.Create(subtitleSegmentPath))
                using (StreamWriter writer = new System.IO.StreamWriter(fileStream))
                {
                    CaptionVTTHelpers.WriteToWriter(captionsForBucket.ToList(), endTime, (outputString) => { writer.Write(outputString); }, false);
                }

                // Every bucket is listed at the full 30 s. The Max with 1 only matters if the
                // bucket length drops below one second.
                serializedCaptionFiles.Add(new Tuple<string, int>(subtitleSegmentPath, (int)Math.Max(endTime - startTime, 1)));
            }

            string subtitleManifestPath = Win32.PathCombine(subtitleDirectory, "index.m3u8");
            // Create truncates any existing playlist, so no trailing bytes of an older file
            // remain.
            using (FileStream fileStream = File.Create(subtitleManifestPath))
            using (StreamWriter subtitlePlaylistWriter = new StreamWriter(fileStream))
            {
                subtitlePlaylistWriter.WriteLine("#EXTM3U");
                subtitlePlaylistWriter.WriteLine(string.Format("#EXT-X-TARGETDURATION:{0}", bucketDurationSeconds));
                subtitlePlaylistWriter.WriteLine("#EXT-X-VERSION:3");
                subtitlePlaylistWriter.WriteLine("#EXT-X-MEDIA-SEQUENCE:0");
                // Only VOD playlists are marked finished. Otherwise the playlist stays open for
                // more segments.
                if (VOD)
                {
                    subtitlePlaylistWriter.WriteLine("#EXT-X-PLAYLIST-TYPE:VOD");
                }
                foreach (var subtitleFile in serializedCaptionFiles)
                {
                    subtitlePlaylistWriter.WriteLine(string.Format(CultureInfo.InvariantCulture, "#EXTINF:{0},", subtitleFile.Item2));
                    subtitlePlaylistWriter.WriteLine(Talmevel.Shared.Helpers.Win32.GetFileName(subtitleFile.Item1));
                }
                if (VOD)
                {
                    subtitlePlaylistWriter.WriteLine("#EXT-X-ENDLIST");
                }
                subtitlePlaylistWriter.Flush();
            }

            return subtitleManifestPath;
        }
        #endregion
        /// <summary>
        /// This method looks at the Master Manifest file and all of the child stream index files and set their end list element so that the playlists are sealed for later playback.
        /// It is not thread safe.  We should only call this method after the master schedule has stopped and let all nodes upload their remaining segments.
        /// </summary>
        /// <param name="masterIndexFullPath"></param>
        public static void EnsureHLSBroadcastsManifestsAreEnded(string masterIndexFullPath)
        {
            List<String> childManifestRelativePaths = new List<string>();
            using (StreamReader reader = new StreamReader(masterIndexFullPath))
            {
                // This method is specialized to our HLS packager.
                ChkExpect.IsTrue(reader.ReadLine().Trim().Equals("#EXTM3U"));
                string line = reader.ReadLine();
                // The loop checks EndOfStream before testing the line just read, so the last line
                // of the file is never tested. That is safe because a variant's URI follows its
                // tag.
                while (!reader.EndOfStream)
                {
                    // Only variants whose CODECS start with avc1 or mp4a are collected.
                    string matchStreamInf = @"(?:#EXT-X-STREAM-INF\:).*(?:CODECS=""(?:(?:avc1)|(?:mp4a)).*)";
                    if (Regex.Match(line,matchStreamInf,RegexOptions.IgnoreCase).Success)
                    {
                        // The line after a matching STREAM-INF tag is that variant's playlist
                        // path.
                        childManifestRelativePaths.Add(reader.ReadLine());
                    }
                    line = reader.ReadLine();
                }
            }

            string baseDirectory = System.IO.Path.GetDirectoryName(masterIndexFullPath);
            // All child playlists must exist before any of them is changed.
            ChkExpect.IsFalse(childManifestRelativePaths.Any(path => !System.IO.File.Exists(System.IO.Path.Combine(baseDirectory,path))));
            foreach(string manifestPath in childManifestRelativePaths)
            {
                string fullManifestPath = System.IO.Path.Combine(baseDirectory,manifestPath);
                string[] allLines = System.IO.File.ReadAllLines(fullManifestPath);
                // This throws if a child playlist holds only blank lines.
                string lastLine = allLines.Where(s => !string.IsNullOrWhiteSpace(s)).Last().Trim();
                if(!lastLine.Equals("#EXT-X-ENDLIST"))
                {
                    // When the file already ends on a newline, no extra one is added, so ENDLIST
                    // is not written after a blank line. Playlists that already end with ENDLIST
                    // are left alone, so calling this again changes nothing.
                    if(string.IsNullOrWhiteSpace(allLines.Last()))
                    {
                        System.IO.File.AppendAllText(fullManifestPath,"#EXT-X-ENDLIST");
                    }
                    else
                    {
                        System.IO.File.AppendAllText(fullManifestPath,Environment.NewLine + "#EXT-X-ENDLIST");
                    }
                }
            }
        }
    }

    [Serializable]
    public class HLSGeneratorException : Exception
    {
        public HLSGeneratorException() { }
        public HLSGeneratorException(string message) : base(message) { }
        public HLSGeneratorException(string format, params object[] args) : base(String.Format(format, args)) { }
        public HLSGeneratorException(string message, Exception innerException) : base(message, innerException) { }
        public HLSGeneratorException(string format, Exception innerException, params object[] args) : base(String.Format(format, args), innerException) { }
        protected HLSGeneratorException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
