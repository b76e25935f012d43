using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Text.RegularExpressions;
using Talmevel.Common;
using Talmevel.Common.Helpers;
using Talmevel.Log.Application;
using Talmevel.Shared;
using Talmevel.Shared.Helpers;
using Talmevel.Shared.Locations;

namespace Talmevel.Shared.HLS
{
	/// <summary>
	/// Static helpers that write and patch HLS playlists on disk or on caller-owned streams. Every
	/// writer here leaves the caller's stream open.
	/// </summary>
	public static class HLSGenerator
	{
		/// <summary>
		/// Maps audio profile names to RFC 6381 codec strings. A profile name missing from this
		/// table is treated as having no audio.
		/// </summary>
		static Dictionary<string, string> audioProfiles = new Dictionary<string, string>()
		{ { "AAC-LC", "mp4a.40.2" }, { "HE-AAC", "mp4a.40.5" }, { "MP3", "mp4a.40.34" } };
		static string audioGroupName = "audio";
		static string subtitleGroupName = "subs";
		static string subtitleSubdirectoryName = "subtitles"; // subtitleManifestFilename can be any relative path. This is the root directory for all of them.

		/// <summary>
		/// A null H264Profile marks a stream as audio-only when writing the master playlist.
		/// </summary>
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

		public static void CreateMasterIndex(StreamInfo[] streamsOriginal, Stream output, string streamIndexRelativePathFormat, byte? overrideH264Level)
		{
			var usingExternalAudio = false;

			// Variants are written highest bandwidth first. This is a copied list, so the Remove
			// below does not touch the caller's array.
			var streams = streamsOriginal.OrderByDescending(si => si.TotalBandwidth).ToList();
			// These queries are lazy over `streams`, so they must be used up before the external
			// audio stream is removed from it.
			var streamsWithVideo = streams.Where(s => s.H264Profile != null); // can have audio too, but that doesn't matter
			var streamsWithoutVideo = streams.Where(s => !String.IsNullOrWhiteSpace(s.AudioProfile) && s.H264Profile == null);

			using (var sw = new StreamWriter(output, defaultEncoding, defaultStreamBufferSize, leaveOpen: true))
			{
				sw.WriteLine("#EXTM3U"); // extended playlist

				// The audio-only stream becomes a shared EXT-X-MEDIA rendition only when video
				// variants also exist. With no video it is written as an ordinary variant.
				if (streamsWithoutVideo.Any() && streamsWithVideo.Any())
				{
					// Confirm there's only 1 audio stream, and put it first
					var audioOnlyStreams = streamsWithoutVideo.Where(s => s.H264Profile == null);
					if (audioOnlyStreams.Count() != 1)
					{
						throw new HLSGeneratorException("Only one external audio track is supported at this time");
					}
					var audioOnlyStream = audioOnlyStreams.First();

					sw.WriteLine("#EXT-X-MEDIA:TYPE=AUDIO,GROUP-ID=\"{0}\",NAME=\"audioDefault\",LANGUAGE=\"default\",AUTOSELECT=YES,DEFAULT=YES,URI=\"{1}\"",
						audioGroupName, String.Format(streamIndexRelativePathFormat, audioOnlyStream.StreamId));

					// Removed so the external audio stream is not listed again as a variant.
					streams.Remove(audioOnlyStream);

					usingExternalAudio = true;
				}

				// Write each stream
				foreach (var s in streams)
				{
					string audioProfile = null;
					var audioPresent = !String.IsNullOrEmpty(s.AudioProfile) && audioProfiles.TryGetValue(s.AudioProfile, out audioProfile);

					string videoCodec = null;
					// The override replaces every stream's own level, including a null level.
					byte? h264Level = overrideH264Level != null ? overrideH264Level : s.H264Level;
					var videoPresent = TryGetVideoCodec(s.H264Profile, h264Level, out videoCodec);
					
					// Each variant must yield at least one codec, either a known audio profile or
					// both H.264 profile and level.
					if (!(audioPresent || videoPresent))
					{
						// failed to get a must have
						throw new HLSGeneratorException("No stream exists.");
					}

					// The write order matters, Please don't rearrrange this
					// Some streams can both have audio and video
					sw.Write("#EXT-X-STREAM-INF:PROGRAM-ID=1"); // fixed to 1 as this is required by the media tag
					sw.Write(String.Format(",BANDWIDTH={0}", s.TotalBandwidth));
					// The video codec always comes before the audio codec in CODECS.
					if(videoPresent && audioPresent) sw.Write(String.Format(",CODECS=\"{0},{1}\"", videoCodec, audioProfile)); 
					else if(videoPresent) sw.Write(String.Format(",CODECS=\"{0}\"", videoCodec));
					else sw.Write(String.Format(",CODECS=\"{0}\"", audioProfile));
					if (videoPresent) sw.Write(String.Format(",RESOLUTION={0}x{1}", s.VideoWidth, s.VideoHeight));
					if(usingExternalAudio)
                    {
						sw.Write(",AUDIO=\"{0}\"", audioGroupName);
                    }
					// UpdateHLSMasterManifestWithSubtitles looks for this exact text and swaps it
					// for the subtitle group.
					sw.WriteLine(",CLOSED-CAPTIONS=NONE");
					// The URI line must directly follow its EXT-X-STREAM-INF line.
					sw.WriteLine(String.Format(streamIndexRelativePathFormat, s.StreamId));
				}
			}
		}

        public static void GenerateStreamIndex(Stream output, int sequence, int[] segmentDurationHNS, string segmentRelativePathFormat)
        {
			GenerateStreamIndex(output, sequence, 0, segmentDurationHNS, segmentRelativePathFormat, null, null, null);
        }

		public static void GenerateStreamIndex(Stream output, int sequence, int targetDurationHNS, int[] segmentDurationHNS, string segmentRelativePathFormat,
			int[] alternativeStreamId, string alternativeSegmentRelativePathFormat, string fillerSegmentRelativePath)
		{
			// The durations cover the last N segments that end at `sequence`, so N may not exceed
			// sequence + 1. Otherwise the first segment number would be negative.
			if (segmentDurationHNS.Length > sequence + 1)
			{
				throw new HLSGeneratorException("Failed to create stream index because segment list has wrong number of entries.");
			}

			if (alternativeStreamId != null)
            {
				// Alternative ids pair one-to-one with the durations, by position.
				if (alternativeStreamId.Length > sequence + 1 || alternativeStreamId.Length != segmentDurationHNS.Length)
				{
					throw new HLSGeneratorException("Failed to create stream index because alternative stream list has wrong number of entries.");
				}
			}

			if ((alternativeStreamId != null) && String.IsNullOrEmpty(alternativeSegmentRelativePathFormat))
            {
				throw new HLSGeneratorException("alternativeSegmentRelativePathFormat must be provided.");
            }
			
			using (var sw = new StreamWriter(output, defaultEncoding, defaultStreamBufferSize, leaveOpen: true))
			{
				sw.WriteLine("#EXTM3U"); // extended playlist
				sw.WriteLine("#EXT-X-PLAYLIST-TYPE:EVENT");

				// Durations are in 100 ns units. For example, a largest segment of 62,500,000
				// gives 6.25 s, written as 7. Filler entries are negative and do not raise the
				// maximum. When targetDurationHNS is 0, an empty list throws in Max.
				double targetDuration = (targetDurationHNS == 0) ? segmentDurationHNS.Max() / 10000000.0 : targetDurationHNS / 10000000.0;
				sw.WriteLine("#EXT-X-TARGETDURATION:" + Math.Ceiling(targetDuration).ToString("F0"));
				sw.WriteLine("#EXT-X-VERSION:3");
				sw.WriteLine("#EXT-X-MEDIA-SEQUENCE:0");

				// Example: sequence 9 with 4 durations gives segments 6 through 9.
				int firstSequence = (sequence + 1) - segmentDurationHNS.Length;
				// Source of the previous segment: 0 main, 1 alternative, 2 filler, -1 none yet. A
				// discontinuity is written whenever the source changes between consecutive
				// segments.
				int prevStreamId = -1;
				for (int i = firstSequence; i <= sequence; ++i)
				{
					bool hasPrevSegment = (i > firstSequence) && (prevStreamId > -1);
					if (segmentDurationHNS[i - firstSequence] < 0) // filler segment
                    {
						if(hasPrevSegment && (prevStreamId != 2))
                        {
							sw.WriteLine("#EXT-X-DISCONTINUITY");
						}

						prevStreamId = 2;

						// A filler entry has no real duration of its own, so it is given the
						// target duration.
						sw.WriteLine(String.Format(CultureInfo.InvariantCulture, "#EXTINF:{0:f7},", targetDuration));
						sw.WriteLine(fillerSegmentRelativePath);
					}
					else
                    {
						double segmentDuration = (double)segmentDurationHNS[i - firstSequence] / (double)10000000;

						sw.WriteLine(String.Format(CultureInfo.InvariantCulture, "#EXTINF:{0:f7},", segmentDuration));

						if (alternativeStreamId != null && alternativeStreamId[i - firstSequence] >= 0)
						{
							if (hasPrevSegment && (prevStreamId != 1))
							{
								sw.WriteLine("#EXT-X-DISCONTINUITY");
							}

							prevStreamId = 1;

							// {0} is the alternative stream id and {1} is the absolute segment
							// number.
							sw.WriteLine(String.Format(alternativeSegmentRelativePathFormat, alternativeStreamId[i - firstSequence], i));
						}
						else
						{
							if (hasPrevSegment && (prevStreamId != 0))
							{
								sw.WriteLine("#EXT-X-DISCONTINUITY");
							}

							prevStreamId = 0;

							sw.WriteLine(String.Format(segmentRelativePathFormat, i));
						}
					}
				}

				sw.Flush();
			}
		}

		private static bool TryGetVideoCodec(byte? h264Profile, byte? h264Level, out string videoCodec)
		{
			bool result = false;
			videoCodec = null;

			// Both profile and level are required. If either is null, no video codec is reported.
			if (h264Profile != null && h264Level != null)
			{
				// A profile and level of 0/0 are replaced with 77/42, which gives "avc1.4d002a".
				if (h264Profile == 0 && h264Level == 0)
				{
					h264Profile = 0x4D;//77
					h264Level = 0x2a; //42
				}
				// Hex profile, a fixed 00 byte, then hex level. For example, profile 100 and level
				// 40 give "avc1.640028".
				videoCodec = string.Format("avc1.{0:x2}00{1:x2}", h264Profile, h264Level);
				result = true;
			}
			return result;
		}

        // The presumed format of the raw samples is:
        // 1: Whether there is video (> 0) or not (0).
        // 1: Whether audio is muxed into each packet's stream (0) or a stream of its own (> 0).
        // 1: Codec type
        // 1: Padding
        // 4: The number of 4-byte padding words that follow
        // Then a group of packets is repeated, whose format is:
        // 4: The sample size in the low 30 bits; the top bit is set for keyframes.
        // 8: Sample dts
        // 8: Sample pts
        // `the sample size` bytes
        public static void GenerateSegmentFromRawSamples(Stream input, Stream output, int sequence)
		{
			ReadOnlyMemory<byte> block;
			// GetBuffer returns the whole backing array, which can be longer than the data, so
			// the block is cut at input.Length: a sample cut short there is not read on into
			// the unused rest of the array.
			if (input is MemoryStream)
				block = new ReadOnlyMemory<byte>((input as MemoryStream).GetBuffer(), 0, (int)input.Length);
			else
			{
				var buffer = new byte[input.Length];
				input.Read(buffer, 0, (int)input.Length);
				block = new ReadOnlyMemory<byte>(buffer);
			}
            int index = 0;
			
			bool hasVideo = MemoryHelper.ReadByte(block, ref index) > 0;
			var mediaCount = MemoryHelper.ReadByte(block, ref index);
			// Any nonzero value means audio has its own stream. The raw count is also passed to
			// the muxer.
			bool audioInOwnStream = ( mediaCount > 0 );
			var codecType = MemoryHelper.ReadByte(block, ref index);
			
			index++; // skip padding
			// The header stores a count of 4-byte words. For example, a count of 3 skips 12 bytes.
			var packetInitSize = MemoryHelper.ReadInt32(block, ref index) * 4; // number of extra padding bytes
            if (packetInitSize > 0)
				index += packetInitSize; // skip ahead
			
			using (var tsMuxer = new TSMuxer(hasVideo, audioInOwnStream, mediaCount, codecType, sequence, output))
			{
				while (index < input.Length)
				{
					bool isKeyFrame = false;
					int size = 0;
					long dts = 0;

					ReadOnlyMemory<byte> buffer;
					try
					{
						// first 4 bytes for metadata
						uint sizeAndKeyFrameFlag = MemoryHelper.ReadUInt32(block, ref index);
						isKeyFrame = (sizeAndKeyFrameFlag & 0x80000000) != 0;
						// Only the low 30 bits hold the size, and bit 30 is ignored. For example,
						// 0x80000400 is a keyframe of 1024 bytes.
						size = (int)((sizeAndKeyFrameFlag & 0x3FFFFFFF));

						// read 8 bytes of "then timestamp"
						dts = MemoryHelper.ReadInt64(block, ref index);
						index += sizeof(long); // skip pts because it is not used

						// read the sample
						buffer = MemoryHelper.ReadBytes(block, size, ref index);
					}
					catch (EndOfStreamException)
					{
						throw new HLSGeneratorException("Failed to read a sample, packet had fewer bytes than expected");
					}

					// A sample cut short at the end of the block is rejected instead of being
					// muxed.
					if (buffer.Length != size)
					{
						throw new HLSGeneratorException("Failed to read expected bytes. Expected={0}, Actual={1}", size, buffer.Length);
					}

					tsMuxer.PutSample(isKeyFrame, dts, buffer);
				}

				tsMuxer.Close();
			}
		}

		public static bool OverrideMasterManifestH264Level(string masterManifestPath, byte? h264OverrideLevel)
        {
			var result = false;
			// The whole file is read, and is rewritten only after every line has been processed.
			var lines = File.ReadAllLines(masterManifestPath);

			// Captures the hex after "avc1." up to the comma or closing quote. Its first two digits are the
			// profile, which is kept, and only the level is replaced. For example, "4d001f" with
			// override 42 becomes "4d002a".
			var codecExpression = @"(?:CODECS=""avc1\.)(?<codec>[0-9a-z]+)[,""]";

			using (var sw = new StringWriter())
			{
				foreach (var line in lines)
                {
					var modified_line = line;
					Match m = Regex.Match(modified_line, codecExpression, RegexOptions.IgnoreCase);
					if (m.Success)
					{
						var codec = m.Groups["codec"].Value;
						string videoCodec;
						// A null override level yields no codec, and this check fails.
						ChkExpect.IsTrue(TryGetVideoCodec(Convert.ToByte(codec.Substring(0, 2), 16), h264OverrideLevel, out videoCodec));
						ChkExpect.IsTrue(videoCodec.StartsWith("avc1.", StringComparison.OrdinalIgnoreCase));
						videoCodec = videoCodec.SubstringAfterCharacter('.');

						// Only the first avc1 match on each line is rewritten.
						modified_line = modified_line.Remove(m.Groups["codec"].Index, codec.Length);
						modified_line = modified_line.Insert(m.Groups["codec"].Index, videoCodec);
						result = true;
					}

					sw.WriteLine(modified_line);
				}
				File.WriteAllText(masterManifestPath, sw.ToString());
			}
			// True if at least one CODECS entry was rewritten.
			return result;
		}

		public static void CompleteStreamIndex(Stream input, Stream output)
		{
			ChkArg.IsNotNull(input, nameof(input));
			ChkArg.IsNotNull(output, nameof(output));
			// The output must be seekable because it is read back from the start after the copy.
			ChkArg.IsTrue(output is MemoryStream || output is FileStream, "Output stream must be a MemoryStream or FileStream.");

			input.CopyTo(output);

			var endListAlreadyPresent = false;
			// Read the output stream to check for the end list tag.
			// Seek back to the beginning so that the whole output is read; the EndList tag is then written after it.
			output.Seek(0, SeekOrigin.Begin);
			// ReadToEnd leaves the output positioned at its end, so the tag below is appended
			// after the copied text.
			using (var sr = new StreamReader(output, defaultEncoding, detectEncodingFromByteOrderMarks: false, defaultStreamBufferSize, leaveOpen: true))
			{
				var text = sr.ReadToEnd();
				// The tag counts as present anywhere in the text, not only on the last line.
				endListAlreadyPresent = text.Contains(MediaPlaylistEndListTag);
			}
			
			if (!endListAlreadyPresent)
			{
				using (var sw = new StreamWriter(output, defaultEncoding, defaultStreamBufferSize, leaveOpen: true))
				{
					sw.WriteLine(MediaPlaylistEndListTag);
					sw.Flush();
				}
			}
		}

		public static void UpdateHLSMasterManifestWithSubtitles(string masterManifestPath, string subtitleManifestPath, ContentLanguage? language)
        {
			ChkArg.IsTrue(File.Exists(masterManifestPath), nameof(UpdateHLSMasterManifestWithSubtitles) + ": masterManifestPath must exist");

			// With no language, the subtitle rendition is labelled "en" and "Default".
			string languageTag = language.HasValue ? ContentLanguageHelpers.GetLanguageTag(language.Value) : "en";
			string languageName = language.HasValue ? ContentLanguageHelpers.GetFriendlyLanguageName(language.Value) : "Default";

			string subtitleGroupString = $"SUBTITLES=\"{subtitleGroupName}\"";

			// read master m3u8 file
			var originalFileLines = File.ReadAllLines(masterManifestPath).ToList();

			// get and validate list for subtitle logic
			var existingSubtitlesLines = originalFileLines.Where(line =>
				line.StartsWith("#EXT-X-MEDIA:", StringComparison.OrdinalIgnoreCase) &&
				!(line.IndexOf("TYPE=SUBTITLES", StringComparison.OrdinalIgnoreCase) == -1)).ToList();
			var streamLines = originalFileLines.Where(line => line.StartsWith("#EXT-X-STREAM-INF:", StringComparison.OrdinalIgnoreCase)).ToList();

			// Log error and give a best-effort attempt if streams don't all point to our group and are not set to closed-captions=none
			ChkExpect.AreEqual(streamLines.Where(stream =>
				stream.IndexOf(subtitleGroupName, StringComparison.OrdinalIgnoreCase) != -1 ||
				!(stream.IndexOf("CLOSED-CAPTIONS=NONE", StringComparison.OrdinalIgnoreCase) == -1)).Count(),
				streamLines.Count(), "UpdateHLSMasterManifestWithSubtitles expects every stream to either have subtitles set to the default group or off");

			// if input subtitle manifest isn't null write new rows and replace stream elements
			if (!String.IsNullOrEmpty(subtitleManifestPath))
			{
				var modifiedFileLines = new List<string>();

				foreach (var line in originalFileLines)
				{
					const string hlsClosedCaptionsNone = "CLOSED-CAPTIONS=NONE";
					if (existingSubtitlesLines.Contains(line)) continue;
					// A variant with captions turned off is switched to the shared subtitle group.
					if (line.IndexOf(hlsClosedCaptionsNone, StringComparison.OrdinalIgnoreCase) != -1)
					{
						// in this case this subtitle group is being set into place for the first time
						string changedLine = line.Replace(hlsClosedCaptionsNone, subtitleGroupString);
						modifiedFileLines.Add(changedLine);
					}
					else if (line.IndexOf(subtitleGroupString, StringComparison.OrdinalIgnoreCase) == -1)
					{
						// lines without our subtitle group must not reference any other subtitle group
						ChkExpect.IsTrue(line.IndexOf("SUBTITLES=", StringComparison.OrdinalIgnoreCase) == -1,
							"Unexpected subtitle group found");

						modifiedFileLines.Add(line);
					}
					else
					{
						modifiedFileLines.Add(line);
					}
				}

				var subtitleRow = string.Format($@"#EXT-X-MEDIA:TYPE=SUBTITLES,GROUP-ID=""subs"",NAME=""{languageName}"",DEFAULT=YES,AUTOSELECT=YES,FORCED=NO,LANGUAGE=""{languageTag}"",CHARACTERISTICS=""public.accessibility.transcribes-spoken-dialog"""
					+ @",URI=""{0}""", (PathHelpers.RelativePath(subtitleManifestPath, Path.GetDirectoryName(masterManifestPath))).Replace('\\', '/'));

                // The new rendition goes right after the header line, ahead of every variant.
                modifiedFileLines.Insert(1, subtitleRow); // Blind insert because `#EXTM3U` always exists as the first line of the master m3u8 manifest
				
				originalFileLines = modifiedFileLines;
			}

			// no subtitle manifest given: remove the existing subtitles and turn captions off on every stream that used them.
			else if (existingSubtitlesLines.Any())
            {
				// With no subtitle manifest, existing subtitle renditions are dropped and their
				// variants go back to CLOSED-CAPTIONS=NONE at the same position.
				foreach (var subtitlesLine in existingSubtitlesLines)
				{
					originalFileLines.Remove(subtitlesLine);
				}

				foreach (var line in streamLines.ToList().Where(stream => !(stream.IndexOf(subtitleGroupString, StringComparison.OrdinalIgnoreCase) == -1)))
				{
					var lineIdx = originalFileLines.IndexOf(line);
					originalFileLines.Remove(line);

					var modifiedLine = line.Replace(subtitleGroupString, "CLOSED-CAPTIONS=NONE");
					originalFileLines.Insert(lineIdx, modifiedLine);
				}

				// the following clears the files in the subtitles folder
				PathHelpers.DeletePath(PathHelpers.PathCombine(new string[] { Path.GetDirectoryName(masterManifestPath), subtitleSubdirectoryName }));
			}

			// write lines into master manifest file
			File.WriteAllLines(masterManifestPath, originalFileLines);
		}

		public static string SegmentVTT(string outputPath, ContentLanguage? language, IEnumerable<Tuple<double, string>> captions, bool VOD)
		{
			const int segmentLengthS = 30;

			ChkExpect.IsTrue(Directory.Exists(outputPath));

			// With no language the directory is just "subtitles". Each language gets its own
			// directory so segment files never collide.
			var languageTag = language.HasValue ? ContentLanguageHelpers.GetLanguageTag(language.Value) : string.Empty;

			// append the language back on the end of the path so that there is no collision between languages
			var subtitlePath = PathHelpers.PathCombine(new string[] { outputPath, subtitleSubdirectoryName + languageTag });
			Directory.CreateDirectory(subtitlePath);

			var vttFileOutputs = new List<Tuple<string, int>>();

			// An empty caption list throws in Max.
			var maxTime = captions.Max(caption => caption.Item1);
			// Rounds up to cover the last caption's start time. For example, a last caption at 65
			// s gives 95 / 30 = 3 segments: 0–30, 30–60 and 60–90. A caption at exactly 60 s also
			// gives 3.
			int numSegments = (int)((maxTime + segmentLengthS) / segmentLengthS);
			for (int i = 0; i < numSegments; i++)
			{
				// path of the segment we are currently writing
				var curFilePath = PathHelpers.PathCombine(new string[] { subtitlePath, string.Format("{0}.webvtt", i.ToString("D8")) });

				// time range of  segment we are currently writing
				var startTime = i * segmentLengthS;
				var endTime = startTime + segmentLengthS;

				// select out the captions within this time range.
				var captionsWithinSegment = captions
					.Where(caption => caption.Item1 >= startTime && caption.Item1 < endTime)
					.OrderBy(caption => caption.Item1);

				using (FileStream fs = File.Create(curFilePath))
				{
					using (var writer = new StreamWriter(fs))
					{
						// write out all the captions as we received them.
						CaptionVTTHelpers.WriteToWriter(captionsWithinSegment.ToList(), endTime, outputString => writer.Write(outputString), false);
					}
				}

				// Every segment is listed with the full 30 s length.
				vttFileOutputs.Add(new Tuple<string, int>(curFilePath, Math.Max(endTime - startTime, 1)));
			}

			var m3u8MasterManifestLocation = PathHelpers.PathCombine(new string[] { subtitlePath, FileLocations.HlsVariantPlaylistFilename });
			using (FileStream fs = File.Create(m3u8MasterManifestLocation))
			{
				using (StreamWriter writer = new StreamWriter(fs))
				{
					writer.WriteLine("#EXTM3U");
					writer.WriteLine(string.Format("#EXT-X-TARGETDURATION:{0}", segmentLengthS));
					writer.WriteLine("#EXT-X-VERSION:3");
					writer.WriteLine("#EXT-X-MEDIA-SEQUENCE:0");
					// ENDLIST and the VOD type are written only for finished captions, so a live
					// subtitle playlist stays open for more segments.
					if (VOD)
					{
						writer.WriteLine("#EXT-X-PLAYLIST-TYPE:VOD");
					}

					foreach (var fileOutput in vttFileOutputs)
					{
						writer.WriteLine(string.Format(CultureInfo.InvariantCulture, "#EXTINF:{0},", fileOutput.Item2));
						writer.WriteLine(Path.GetFileName(fileOutput.Item1));
					}

					if (VOD)
					{
						// Do not write this tag if captions are currently active until the .VTT file is complete
						writer.WriteLine(MediaPlaylistEndListTag);
					}

					writer.Flush();
				}
			}

			return m3u8MasterManifestLocation;
		}

		private static List<string> GetSubAvIndexes(string masterIndexFullPath)
        {
			ChkArg.IsNotNullOrEmpty(masterIndexFullPath, nameof(masterIndexFullPath));
			ChkExpect.FileExists(masterIndexFullPath, nameof(masterIndexFullPath));
			var subAvIndexes = new List<string>();

			using (var sr = new StreamReader(masterIndexFullPath))
			{
				// The first line must be exactly "#EXTM3U".
				ChkExpect.IsTrue(sr.ReadLine().Trim().Equals("#EXTM3U")); // Do not support any playlists which don't match the format

				var line = sr.ReadLine(); // can have lines starting with "#EXT-X-INDEPENDENT-SEGMENTS" or "#EXT-X-MEDIA-SEQUENCE:<Num>"
				while (!sr.EndOfStream)
				{
					// Only variants with an avc1 or mp4a codec are collected. The EXT-X-MEDIA
					// audio rendition is not collected.
					var pattern = @"(?:#EXT-X-STREAM-INF\:).*(?:CODECS=""(?:(?:avc1)|(?:mp4a)).*)"; // can have codecs that start with mp4a instead of avc1

					var isStreamInfRow = Regex.Match(line, pattern, RegexOptions.IgnoreCase);
					// this line is describing the next line
					if (isStreamInfRow.Success)
					{
						// take the next line as the URI for the index based on the list of stated codecs.
						subAvIndexes.Add(sr.ReadLine());
					}

					line = sr.ReadLine();
				}
			}

			return subAvIndexes;
		}

		public static bool CheckMinimalFilesArePresent(string masterIndexFullPath)
		{
			ChkArg.IsNotNullOrEmpty(masterIndexFullPath, nameof(masterIndexFullPath));

			if (!File.Exists(masterIndexFullPath))
			{
				ApplicationLogger.LogSafe(EventDefinition.Talmevel_Shared_HLS_HLSGenerator_CheckMinimalFilesArePresent_MasterIndexNotFound,
					masterIndexFullPath);
				return false;
			}

			var subAvIndexes = GetSubAvIndexes(masterIndexFullPath);

			var dirPath = Path.GetDirectoryName(masterIndexFullPath);

			// At least one variant playlist must be listed.
			var minimalFilesArePresent = subAvIndexes.Count > 0; // 1 audio/video playlist; 1 m3u8; 1 ts
			var indexFilePresent = false;
			var tsFilePresent = false;

			foreach (var avIndex in subAvIndexes)
			{
				var avIndexSubDir = Path.GetDirectoryName(Path.Combine(dirPath, avIndex));
				if (Directory.Exists(avIndexSubDir))
				{
					var files = Directory.GetFiles(avIndexSubDir, "*", SearchOption.AllDirectories)
						.Select(fileName => fileName.Replace(avIndexSubDir + Path.DirectorySeparatorChar, ""))
						.Select(fileName => fileName.Replace(avIndexSubDir + Path.AltDirectorySeparatorChar, "")).ToArray();
					indexFilePresent |= files.Contains(FileLocations.HlsVariantPlaylistFilename);
					tsFilePresent |= files.Any(fileName => Path.GetExtension(fileName) == ".ts");
				}
			}

			if(!minimalFilesArePresent || !indexFilePresent || !tsFilePresent)
            {
				ApplicationLogger.LogSafe(EventDefinition.Talmevel_Shared_HLS_HLSGenerator_CheckMinimalFilesArePresent_OtherFilesNotFound,
					masterIndexFullPath, minimalFilesArePresent, indexFilePresent, tsFilePresent);
				return false;
			}

			return true;
		}

		// Expects an already generated valid HLS directory tree
		public static void EnsureHLSBroadcastsManifestsAreEnded(string masterIndexFullPath)
        {
			ChkArg.IsNotNullOrEmpty(masterIndexFullPath, nameof(masterIndexFullPath));

			var subAvIndexes = GetSubAvIndexes(masterIndexFullPath);

			var baseDirectory = Path.GetDirectoryName(masterIndexFullPath);
			// validate given these indexes the manifest files exists
			ChkExpect.IsFalse(subAvIndexes.Any(path => !File.Exists(Path.Combine(baseDirectory, path))), "At lease one file in subAVIndexes doesn't exist.");

			foreach (var path in subAvIndexes)
			{
				var manifestFileFullPath = Path.Combine(baseDirectory, path);
				string[] lines = File.ReadAllLines(manifestFileFullPath);
				// The last non-blank line decides whether ENDLIST is already there. A file with no
				// non-blank line makes Last throw.
				if (!lines.Where(s => !String.IsNullOrWhiteSpace(s)).Last().Trim().Equals(MediaPlaylistEndListTag))
				{
					// A newline is prepended only when the last line has content.
					if (string.IsNullOrWhiteSpace(lines.Last()))
					{
						File.AppendAllText(manifestFileFullPath, MediaPlaylistEndListTag);
					}
					else
					{
						File.AppendAllText(manifestFileFullPath, Environment.NewLine + MediaPlaylistEndListTag);
					}
				}
			}
		}

		/// <summary>
		/// UTF-8 without a byte-order mark, so "#EXTM3U" is the first thing in the stream.
		/// </summary>
		static Encoding defaultEncoding = new UTF8Encoding(false);
		static int defaultStreamBufferSize = 1024;
		static readonly string MediaPlaylistEndListTag = "#EXT-X-ENDLIST";
	}

	[Serializable]
	public class HLSGeneratorException : Exception
	{
		public HLSGeneratorException()
		{ }

		public HLSGeneratorException(string message)
			: base(message)
		{ }

		/// <summary>
		/// The message is built with string.Format, so braces in `format` must be escaped.
		/// </summary>
		public HLSGeneratorException(string format, params object[] args)
		: base(string.Format(format, args))
		{ }

		public HLSGeneratorException(string message, System.Exception innerException)
		: base(message, innerException)
		{ }

		public HLSGeneratorException(string format, Exception innerException, params object[] args)
		: base(string.Format(format, args), innerException)
		{ }

		protected HLSGeneratorException(SerializationInfo info, StreamingContext context) : base(info, context) { }
	}
}
