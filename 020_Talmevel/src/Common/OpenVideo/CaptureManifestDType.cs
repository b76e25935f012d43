namespace Talmevel.Common.OpenVideo {
    using System.Xml.Serialization;


    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.imsglobal.org/xsd/ims_openvideo_v1p0")]
    public partial class CaptureManifestDType {
        
        private System.DateTime scheduledStartTimeField;
        
        private bool scheduledStartTimeFieldSpecified;
        
        private string scheduledDurationField;
        
        private System.DateTime recordingStartTimeField;
        
        private bool recordingStartTimeFieldSpecified;
        
        private string recordingDurationField;
        
        private System.DateTime uploadedStartTimeField;
        
        private bool uploadedStartTimeFieldSpecified;
        
        /// <remarks/>
        public System.DateTime scheduledStartTime {
            get {
                return this.scheduledStartTimeField;
            }
            set {
                this.scheduledStartTimeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool scheduledStartTimeSpecified {
            get {
                return this.scheduledStartTimeFieldSpecified;
            }
            set {
                this.scheduledStartTimeFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string scheduledDuration {
            get {
                return this.scheduledDurationField;
            }
            set {
                this.scheduledDurationField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime recordingStartTime {
            get {
                return this.recordingStartTimeField;
            }
            set {
                this.recordingStartTimeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool recordingStartTimeSpecified {
            get {
                return this.recordingStartTimeFieldSpecified;
            }
            set {
                this.recordingStartTimeFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string recordingDuration {
            get {
                return this.recordingDurationField;
            }
            set {
                this.recordingDurationField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime uploadedStartTime {
            get {
                return this.uploadedStartTimeField;
            }
            set {
                this.uploadedStartTimeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool uploadedStartTimeSpecified {
            get {
                return this.uploadedStartTimeFieldSpecified;
            }
            set {
                this.uploadedStartTimeFieldSpecified = value;
            }
        }
    }
}
