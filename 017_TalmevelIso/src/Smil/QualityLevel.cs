namespace Talmevel.Iso.Smil
{
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.225")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = true)]
    public class QualityLevel
    {

        private int indexField;

        private bool indexFieldSpecified;

        private long bitrateField;

        private bool bitrateFieldSpecified;

        private string codecPrivateDataField;

        private string fourCCField;

        private string audioTagField;

        private int channelsField;

        private bool channelsFieldSpecified;

        private long samplingRateField;

        private bool samplingRateFieldSpecified;

        private long bitsPerSampleField;

        private bool bitsPerSampleFieldSpecified;

        private int packetSizeField;

        private bool packetSizeFieldSpecified;

        private int maxWidthField;

        private bool maxWidthFieldSpecified;

        private int maxHeightField;

        private bool maxHeightFieldSpecified;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Index
        {
            get
            {
                return this.indexField;
            }
            set
            {
                this.indexField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IndexSpecified
        {
            get
            {
                return this.indexFieldSpecified;
            }
            set
            {
                this.indexFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long Bitrate
        {
            get
            {
                return this.bitrateField;
            }
            set
            {
                this.bitrateField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BitrateSpecified
        {
            get
            {
                return this.bitrateFieldSpecified;
            }
            set
            {
                this.bitrateFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string CodecPrivateData
        {
            get
            {
                return this.codecPrivateDataField;
            }
            set
            {
                this.codecPrivateDataField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string FourCC
        {
            get
            {
                return this.fourCCField;
            }
            set
            {
                this.fourCCField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string AudioTag
        {
            get
            {
                return this.audioTagField;
            }
            set
            {
                this.audioTagField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Channels
        {
            get
            {
                return this.channelsField;
            }
            set
            {
                this.channelsField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ChannelsSpecified
        {
            get
            {
                return this.channelsFieldSpecified;
            }
            set
            {
                this.channelsFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long SamplingRate
        {
            get
            {
                return this.samplingRateField;
            }
            set
            {
                this.samplingRateField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SamplingRateSpecified
        {
            get
            {
                return this.samplingRateFieldSpecified;
            }
            set
            {
                this.samplingRateFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long BitsPerSample
        {
            get
            {
                return this.bitsPerSampleField;
            }
            set
            {
                this.bitsPerSampleField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BitsPerSampleSpecified
        {
            get
            {
                return this.bitsPerSampleFieldSpecified;
            }
            set
            {
                this.bitsPerSampleFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int PacketSize
        {
            get
            {
                return this.packetSizeField;
            }
            set
            {
                this.packetSizeField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PacketSizeSpecified
        {
            get
            {
                return this.packetSizeFieldSpecified;
            }
            set
            {
                this.packetSizeFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int MaxWidth
        {
            get
            {
                return this.maxWidthField;
            }
            set
            {
                this.maxWidthField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MaxWidthSpecified
        {
            get
            {
                return this.maxWidthFieldSpecified;
            }
            set
            {
                this.maxWidthFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int MaxHeight
        {
            get
            {
                return this.maxHeightField;
            }
            set
            {
                this.maxHeightField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MaxHeightSpecified
        {
            get
            {
                return this.maxHeightFieldSpecified;
            }
            set
            {
                this.maxHeightFieldSpecified = value;
            }
        }

        public virtual QualityLevel Clone()
        {
            return (QualityLevel)this.MemberwiseClone();
        }

        public static QualityLevel CreateVideoQualityLevel(int index, long bitrate, string codecPrivateData, string fourCC, int width, int height)
        {
            return new QualityLevel()
            {
                Index = index,
                IndexSpecified = true,
                Bitrate = bitrate,
                BitrateSpecified = true,
                CodecPrivateData = codecPrivateData,
                FourCC = fourCC,
                MaxWidth = width,
                MaxWidthSpecified = true,
                MaxHeight = height,
                MaxHeightSpecified = true
            };
        }
        public static QualityLevel CreateAudioQualityLevel(int index, long bitrate, string codecPrivateData, string audioTag, int channels, long samplingRate, long bitsPerSample, int packetSize)
        {
            return new QualityLevel()
            {
                Index = index,
                IndexSpecified = true,
                Bitrate = bitrate,
                BitrateSpecified = true,
                CodecPrivateData = codecPrivateData,
                AudioTag = audioTag,
                Channels = channels,
                ChannelsSpecified = true,
                SamplingRate = samplingRate,
                SamplingRateSpecified = true,
                BitsPerSample = bitsPerSample,
                BitsPerSampleSpecified = true,
                PacketSize = packetSize,
                PacketSizeSpecified = true
            };
        }
    }
}
