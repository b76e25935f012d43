namespace Talmevel.Common.OpenVideo {
    using System.Xml.Serialization;


    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.imsglobal.org/xsd/ims_openvideo_v1p0")]
    public partial class DeckMarkerDType : MarkerBaseDType {
        
        private AttachmentDType fileField;
        
        private string deckFileIndexField;
        
        private AttachmentDType deckFileField;
        
        /// <remarks/>
        public AttachmentDType file {
            get {
                return this.fileField;
            }
            set {
                this.fileField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string deckFileIndex {
            get {
                return this.deckFileIndexField;
            }
            set {
                this.deckFileIndexField = value;
            }
        }
        
        /// <remarks/>
        public AttachmentDType deckFile {
            get {
                return this.deckFileField;
            }
            set {
                this.deckFileField = value;
            }
        }
    }
}
