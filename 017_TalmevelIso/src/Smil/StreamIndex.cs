namespace Talmevel.Iso.Smil
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.225")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = true)]
    public class StreamIndex
    {

        private List<QualityLevel> qualityLevelField;

        private List<Chunk> cField;

        private string typeField;

        private string nameField;

        private string subtypeField;

        private int chunksField;

        private bool chunksFieldSpecified;

        private long timeScaleField;

        private bool timeScaleFieldSpecified;

        private string urlField;

        public StreamIndex()
        {
            this.cField = new List<Chunk>();
            this.qualityLevelField = new List<QualityLevel>();
        }

        [System.Xml.Serialization.XmlElementAttribute("QualityLevel", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 0)]
        public List<QualityLevel> QualityLevel
        {
            get
            {
                return this.qualityLevelField;
            }
            set
            {
                this.qualityLevelField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("c", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 1)]
        public List<Chunk> c
        {
            get
            {
                return this.cField;
            }
            set
            {
                this.cField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Type
        {
            get
            {
                return this.typeField;
            }
            set
            {
                this.typeField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Subtype
        {
            get
            {
                return this.subtypeField;
            }
            set
            {
                this.subtypeField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Chunks
        {
            get
            {
                return this.chunksField;
            }
            set
            {
                this.chunksField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ChunksSpecified
        {
            get
            {
                return this.chunksFieldSpecified;
            }
            set
            {
                this.chunksFieldSpecified = value;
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
        public string Url
        {
            get
            {
                return this.urlField;
            }
            set
            {
                this.urlField = value;
            }
        }

        public virtual StreamIndex Clone()
        {
            return (StreamIndex)this.MemberwiseClone();
        }

        public static StreamIndex GetEmptyBaselineStreamindex()
        {
            return new StreamIndex
            {   Chunks = 0,
                ChunksSpecified = true, 
                TimeScale=10000000,
                TimeScaleSpecified = true
            };
        }
        public static StreamIndex GetEmptyVideoStreamIndex()
        {
            var videoStreamIndex = GetEmptyBaselineStreamindex();
            videoStreamIndex.Url = "qualitylevels({bitrate})/fragments(video={start time}).mp4";
            videoStreamIndex.Type = "video";
            videoStreamIndex.Name = "video";
            return videoStreamIndex;
        }
        public static StreamIndex GetEmptyAudioStreamIndex()
        {
            var audioStreamIndex = GetEmptyBaselineStreamindex();
            audioStreamIndex.Url = "qualitylevels({bitrate})/fragments(audio={start time}).mp4";
            audioStreamIndex.Type = "audio";
            audioStreamIndex.Name = "audio";
            return audioStreamIndex;
        }
    }
}
