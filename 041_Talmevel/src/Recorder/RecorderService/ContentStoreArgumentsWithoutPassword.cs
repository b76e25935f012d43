namespace Talmevel.Recorder.RecorderService
{
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1064.2")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://tempuri.org/")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ContentStoreArgumentsWithoutPassword
    {
        private string dataContentStoreRootField;
        private PreferredContentStoreType preferredContentStoreTypeField;
        private string logStoreRootField;
        private bool useEc2Field;
        private string usernameField;
        private string webContentStoreRootField;
        private string archiveContentStoreRootField;
        private string downloadContentStoreRootField;
        public string DataContentStoreRoot
        {
            get
            {
                return this.dataContentStoreRootField;
            }
            set
            {
                this.dataContentStoreRootField = value;
            }
        }
        public PreferredContentStoreType PreferredContentStoreType
        {
            get
            {
                return this.preferredContentStoreTypeField;
            }
            set
            {
                this.preferredContentStoreTypeField = value;
            }
        }
        public string LogStoreRoot
        {
            get
            {
                return this.logStoreRootField;
            }
            set
            {
                this.logStoreRootField = value;
            }
        }
        public bool UseEc2
        {
            get
            {
                return this.useEc2Field;
            }
            set
            {
                this.useEc2Field = value;
            }
        }
        public string Username
        {
            get
            {
                return this.usernameField;
            }
            set
            {
                this.usernameField = value;
            }
        }
        public string WebContentStoreRoot
        {
            get
            {
                return this.webContentStoreRootField;
            }
            set
            {
                this.webContentStoreRootField = value;
            }
        }
        public string ArchiveContentStoreRoot
        {
            get
            {
                return this.archiveContentStoreRootField;
            }
            set
            {
                this.archiveContentStoreRootField = value;
            }
        }
        public string DownloadContentStoreRoot
        {
            get
            {
                return this.downloadContentStoreRootField;
            }
            set
            {
                this.downloadContentStoreRootField = value;
            }
        }
    }
}
