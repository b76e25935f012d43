namespace Talmevel.Iso.Smil
{
    using System;
    using System.IO;
    using System.Collections.Generic;
    using System.Xml.Serialization;
    using Talmevel.Iso.IsoFile;
    using System.Linq;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.225")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    [XmlTypeAttribute(AnonymousType = true)]
    public class SmoothStreamingMedia
    {

        private const string emptyBroadcastManifest =
@"<?xml version=""1.0"" encoding=""utf-8""?>
                <SmoothStreamingMedia Duration=""36000000000"" MinorVersion=""0"" 
                MajorVersion=""2"" CanPause=""true"" CanSeek=""true"" DVRWindowLength=""0"" 
                LookAheadFragmentCount=""0"" IsLive=""true"" TimeScale=""10000000"">
                </SmoothStreamingMedia>";

        private List<StreamIndex> streamIndexField;

        private int majorVersionField;

        private bool majorVersionFieldSpecified;

        private int minorVersionField;

        private bool minorVersionFieldSpecified;

        private long durationField;

        private bool durationFieldSpecified;

        private long timeScaleField;

        private bool timeScaleFieldSpecified;

        private bool isLiveField;

        private bool isLiveFieldSpecified;

        private int lookAheadFragmentCountField;

        private bool lookAheadFragmentCountFieldSpecified;

        private long dVRWindowLengthField;

        private bool dVRWindowLengthFieldSpecified;

        private bool canSeekField;

        private bool canSeekFieldSpecified;

        private bool canPauseField;

        private bool canPauseFieldSpecified;

        public static SmoothStreamingMedia GetEmptyBroadcastManifest()
        {
            using (StringReader reader = new StringReader(emptyBroadcastManifest))
            {
                return (SmoothStreamingMedia)Serializer.Deserialize(reader);
            }
        }

        public static SmoothStreamingMedia LoadFromStream(Stream stream)
        {
            return (SmoothStreamingMedia) SmoothStreamingMedia.Serializer.Deserialize(stream);
        }

        public static SmoothStreamingMedia LoadFromFile(string localPath)
        {
            using (FileStream fileStream = Talmevel.Common.Win32.FileOpen(localPath, FileMode.Open, FileAccess.Read, FileShare.Read, Talmevel.Common.Win32.API.EFileAttributes.Archive))
            {
                return LoadFromStream(fileStream);
            }
        }

        public void SaveToStream(Stream stream)
        {
            SmoothStreamingMedia.Serializer.Serialize(stream, this);
        }

        public void SaveToFile(string localPath)
        {
            using (FileStream fileStream = Talmevel.Common.Win32.FileOpen(localPath, FileMode.Create, FileAccess.Write, FileShare.None, Talmevel.Common.Win32.API.EFileAttributes.Archive))
            {
                SaveToStream(fileStream);
            }
        }

        public StreamIndex GetVideoStream()
        {
            var videoStream = StreamIndex.FirstOrDefault(si => si.Type == "video");
            if (videoStream == null)
            {
                videoStream = Talmevel.Iso.Smil.StreamIndex.GetEmptyVideoStreamIndex();
                StreamIndex.Add(videoStream);
            }


            return videoStream; 
        }

        public StreamIndex GetAudioStream()
        {
            var audioStream = StreamIndex.FirstOrDefault(si => si.Type == "audio");
            if (audioStream == null)
            {
                audioStream = Talmevel.Iso.Smil.StreamIndex.GetEmptyAudioStreamIndex();
                StreamIndex.Add(audioStream);
            }

            return audioStream;
        }

        public void AddTrack(long bitrate, TrackBox track, AudioParameters audioParams)
        {
            var trackHeaderBox = track.GetSingleChildBox<TrackHeaderBox>();
            var mediaInfo = track.GetSingleChildBox<TrackMediaInfoBox>();
            var mediaHandler = mediaInfo.GetSingleChildBox<MediaHandlerTypeBox>();
            var mediaInfoContainer = mediaInfo.GetSingleChildBox<MediaInfoContainerBox>();
            var sampleEntry = mediaInfoContainer.GetSingleChildBox<SampleTableBox>().GetSampleEntryBox();

            switch (mediaHandler.HandlerType)
            { 
                case HandlerType.Video :
                    var videoStream = GetVideoStream();
                    var videoSampleEntry = sampleEntry.GetSingleSampleEntry<VideoSampleEntryBox>();
                    if (videoSampleEntry is VC1SampleEntryBox)
                    {
                        VC1SampleEntryBox vc1SampleEntry = videoSampleEntry as VC1SampleEntryBox;
                        string vc1CodecPrivateData = BitConverter.ToString(vc1SampleEntry.VC1SpecificBox.PrivateData).Replace("-", "").ToLowerInvariant();
                        videoStream.QualityLevel.Add(
                            QualityLevel.CreateVideoQualityLevel(
                                videoStream.QualityLevel.Count,
                                bitrate,
                                vc1CodecPrivateData,
                                "WVC1",
                                vc1SampleEntry.Width,
                                vc1SampleEntry.Height));
                    }
                    else if (videoSampleEntry is AVCSampleEntryBox)
                    {
                        AVCSampleEntryBox avcSampleEntry = videoSampleEntry as AVCSampleEntryBox;
                        string avcCodecPrivateData = "00000001" + BitConverter.ToString(avcSampleEntry.AVCConfigurationBox.SPSData).Replace("-", "").ToLowerInvariant() 
                            + "00000001" + BitConverter.ToString(avcSampleEntry.AVCConfigurationBox.PPSData).Replace("-", "").ToLowerInvariant();
                        videoStream.QualityLevel.Add(
                            QualityLevel.CreateVideoQualityLevel(
                                videoStream.QualityLevel.Count,
                                bitrate,
                                avcCodecPrivateData,
                                "H264",
                                avcSampleEntry.Width,
                                avcSampleEntry.Height));
                    }
                    break;
                case HandlerType.Sound :
                    var audioStream = GetAudioStream();
                    var udefinedSampleEntry = sampleEntry.GetSingleSampleEntry<UnspecifiedIsoBox>();
                    if (udefinedSampleEntry is WMASampleEntryBox)
                    {
                        var wmaSampleEntry = udefinedSampleEntry as WMASampleEntryBox;
                        string wmaPrivateData = BitConverter.ToString(wmaSampleEntry.PrivateData).Replace("-", "").ToLowerInvariant();
                        audioStream.QualityLevel.Add(QualityLevel.CreateAudioQualityLevel(
                            audioStream.QualityLevel.Count,
                            bitrate,
                            wmaPrivateData,
                            wmaSampleEntry.FormatTag.ToString(),
                            wmaSampleEntry.ChannelCount,
                            wmaSampleEntry.SamplesPerSec,
                            wmaSampleEntry.BitsPerSample,
                            wmaSampleEntry.BlockAlign));
                    }
                    else if (udefinedSampleEntry is MP4AudioSampleEntryBox)
                    {
                        if (audioParams == null) throw new ArgumentNullException("audioParams");
                        audioStream.QualityLevel.Add(QualityLevel.CreateAudioQualityLevel(
                            audioStream.QualityLevel.Count,
                            bitrate,
                            string.Empty,
                            audioParams.FormatTag.ToString(),
                            audioParams.Channels,
                            audioParams.SamplesPerSec,
                            audioParams.BitsPerSample,
                            audioParams.BlockAlign));
                    }
                    break;
                default:
                    break;
            
            }

        }
        [System.Xml.Serialization.XmlElementAttribute("StreamIndex", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public List<StreamIndex> StreamIndex
        {
            get
            {
                return this.streamIndexField;
            }
            set
            {
                this.streamIndexField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int MajorVersion
        {
            get
            {
                return this.majorVersionField;
            }
            set
            {
                this.majorVersionField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MajorVersionSpecified
        {
            get
            {
                return this.majorVersionFieldSpecified;
            }
            set
            {
                this.majorVersionFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int MinorVersion
        {
            get
            {
                return this.minorVersionField;
            }
            set
            {
                this.minorVersionField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MinorVersionSpecified
        {
            get
            {
                return this.minorVersionFieldSpecified;
            }
            set
            {
                this.minorVersionFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long Duration
        {
            get
            {
                return this.durationField;
            }
            set
            {
                this.durationField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DurationSpecified
        {
            get
            {
                return this.durationFieldSpecified;
            }
            set
            {
                this.durationFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long TimeScale
        {
            get
            {
                return this.timeScaleField;
            }
            set
            {
                this.timeScaleField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TimeScaleSpecified
        {
            get
            {
                return this.timeScaleFieldSpecified;
            }
            set
            {
                this.timeScaleFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IsLive
        {
            get
            {
                return this.isLiveField;
            }
            set
            {
                this.isLiveField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsLiveSpecified
        {
            get
            {
                return this.isLiveFieldSpecified;
            }
            set
            {
                this.isLiveFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int LookAheadFragmentCount
        {
            get
            {
                return this.lookAheadFragmentCountField;
            }
            set
            {
                this.lookAheadFragmentCountField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LookAheadFragmentCountSpecified
        {
            get
            {
                return this.lookAheadFragmentCountFieldSpecified;
            }
            set
            {
                this.lookAheadFragmentCountFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long DVRWindowLength
        {
            get
            {
                return this.dVRWindowLengthField;
            }
            set
            {
                this.dVRWindowLengthField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DVRWindowLengthSpecified
        {
            get
            {
                return this.dVRWindowLengthFieldSpecified;
            }
            set
            {
                this.dVRWindowLengthFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool CanSeek
        {
            get
            {
                return this.canSeekField;
            }
            set
            {
                this.canSeekField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CanSeekSpecified
        {
            get
            {
                return this.canSeekFieldSpecified;
            }
            set
            {
                this.canSeekFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool CanPause
        {
            get
            {
                return this.canPauseField;
            }
            set
            {
                this.canPauseField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CanPauseSpecified
        {
            get
            {
                return this.canPauseFieldSpecified;
            }
            set
            {
                this.canPauseFieldSpecified = value;
            }
        }

        public virtual SmoothStreamingMedia Clone()
        {
            var clone = (SmoothStreamingMedia) MemberwiseClone();
            if (this.streamIndexField != null)
            {
                var holder = new SmoothStreamingMedia();
                holder.streamIndexField = this.streamIndexField;
                using (var stream = new MemoryStream())
                {
                    holder.SaveToStream(stream);
                    stream.Position = 0;
                    clone.streamIndexField = LoadFromStream(stream).streamIndexField;
                }
            }
            return clone;
        }

        public SmoothStreamingMedia()
        {
            this.streamIndexField = new List<StreamIndex>();
        }

        public static XmlSerializer Serializer = new XmlSerializer(typeof(SmoothStreamingMedia));
    }
}
