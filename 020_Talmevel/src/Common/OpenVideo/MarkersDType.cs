namespace Talmevel.Common.OpenVideo {
    using System.Xml.Serialization;


    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.imsglobal.org/xsd/ims_openvideo_v1p0")]
    public partial class MarkersDType {
        
        private DeckMarkerDType[] imageMarkerField;
        
        private MarkerBaseDType[] confusionPointMarkerField;
        
        private FileMarkerDType[] bookMarkerField;
        
        private FileMarkerDType[] chapterMarkerField;
        
        private SpeakerMarkerDType[] currentSpeakerMarkerField;
        
        private HighlightMarkerDType[] highlightMarkerField;
        
        private FileMarkerDType[] noteMarkerField;
        
        private RelatedVideoMarkerDType[] relatedVideoMarkerField;
        
        private DeckMarkerDType[] slideMarkerField;
        
        private MarkerDType[] markerField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("imageMarker")]
        public DeckMarkerDType[] imageMarker {
            get {
                return this.imageMarkerField;
            }
            set {
                this.imageMarkerField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("confusionPointMarker")]
        public MarkerBaseDType[] confusionPointMarker {
            get {
                return this.confusionPointMarkerField;
            }
            set {
                this.confusionPointMarkerField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("bookMarker")]
        public FileMarkerDType[] bookMarker {
            get {
                return this.bookMarkerField;
            }
            set {
                this.bookMarkerField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("chapterMarker")]
        public FileMarkerDType[] chapterMarker {
            get {
                return this.chapterMarkerField;
            }
            set {
                this.chapterMarkerField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("currentSpeakerMarker")]
        public SpeakerMarkerDType[] currentSpeakerMarker {
            get {
                return this.currentSpeakerMarkerField;
            }
            set {
                this.currentSpeakerMarkerField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("highlightMarker")]
        public HighlightMarkerDType[] highlightMarker {
            get {
                return this.highlightMarkerField;
            }
            set {
                this.highlightMarkerField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("noteMarker")]
        public FileMarkerDType[] noteMarker {
            get {
                return this.noteMarkerField;
            }
            set {
                this.noteMarkerField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("relatedVideoMarker")]
        public RelatedVideoMarkerDType[] relatedVideoMarker {
            get {
                return this.relatedVideoMarkerField;
            }
            set {
                this.relatedVideoMarkerField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("slideMarker")]
        public DeckMarkerDType[] slideMarker {
            get {
                return this.slideMarkerField;
            }
            set {
                this.slideMarkerField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("marker")]
        public MarkerDType[] marker {
            get {
                return this.markerField;
            }
            set {
                this.markerField = value;
            }
        }
    }
}
