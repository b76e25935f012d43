namespace Talmevel.Recorder.RecorderService
{
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1064.2")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://tempuri.org/")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ServiceTask
    {
        private int taskIDField;
        private System.Guid taskPublicIDField;
        private System.Guid trackingGuidField;
        private System.Nullable<System.Guid> sessionIDField;
        private System.Nullable<System.Guid> deliveryIDField;
        private System.Nullable<System.Guid> transcriptionRequestIDField;
        private string membershipProviderIDField;
        private string descriptionField;
        private TaskState stateField;
        private System.DateTime issuedDateField;
        private System.Xml.XmlElement dataField;
        private ContentStoreArgumentsWithoutPassword contentStoreArgumentsField;
        private System.Guid serviceTaskTypeIDField;
        private int priorityField;
        private System.Nullable<System.Guid> fileIDField;
        private System.Nullable<int> subStateField;
        private System.Nullable<float> progressField;
        private System.DateTime updatedDateField;
        private System.Nullable<System.DateTime> scheduledStartTimeField;
        private string activityLogMessageField;
        public int TaskID
        {
            get
            {
                return this.taskIDField;
            }
            set
            {
                this.taskIDField = value;
            }
        }
        public System.Guid TaskPublicID
        {
            get
            {
                return this.taskPublicIDField;
            }
            set
            {
                this.taskPublicIDField = value;
            }
        }
        public System.Guid TrackingGuid
        {
            get
            {
                return this.trackingGuidField;
            }
            set
            {
                this.trackingGuidField = value;
            }
        }
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public System.Nullable<System.Guid> SessionID
        {
            get
            {
                return this.sessionIDField;
            }
            set
            {
                this.sessionIDField = value;
            }
        }
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public System.Nullable<System.Guid> DeliveryID
        {
            get
            {
                return this.deliveryIDField;
            }
            set
            {
                this.deliveryIDField = value;
            }
        }
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public System.Nullable<System.Guid> TranscriptionRequestID
        {
            get
            {
                return this.transcriptionRequestIDField;
            }
            set
            {
                this.transcriptionRequestIDField = value;
            }
        }
        public string MembershipProviderID
        {
            get
            {
                return this.membershipProviderIDField;
            }
            set
            {
                this.membershipProviderIDField = value;
            }
        }
        public string Description
        {
            get
            {
                return this.descriptionField;
            }
            set
            {
                this.descriptionField = value;
            }
        }
        public TaskState State
        {
            get
            {
                return this.stateField;
            }
            set
            {
                this.stateField = value;
            }
        }
        public System.DateTime IssuedDate
        {
            get
            {
                return this.issuedDateField;
            }
            set
            {
                this.issuedDateField = value;
            }
        }
        public System.Xml.XmlElement Data
        {
            get
            {
                return this.dataField;
            }
            set
            {
                this.dataField = value;
            }
        }
        public ContentStoreArgumentsWithoutPassword ContentStoreArguments
        {
            get
            {
                return this.contentStoreArgumentsField;
            }
            set
            {
                this.contentStoreArgumentsField = value;
            }
        }
        public System.Guid ServiceTaskTypeID
        {
            get
            {
                return this.serviceTaskTypeIDField;
            }
            set
            {
                this.serviceTaskTypeIDField = value;
            }
        }
        public int Priority
        {
            get
            {
                return this.priorityField;
            }
            set
            {
                this.priorityField = value;
            }
        }
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public System.Nullable<System.Guid> FileID
        {
            get
            {
                return this.fileIDField;
            }
            set
            {
                this.fileIDField = value;
            }
        }
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public System.Nullable<int> SubState
        {
            get
            {
                return this.subStateField;
            }
            set
            {
                this.subStateField = value;
            }
        }
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public System.Nullable<float> Progress
        {
            get
            {
                return this.progressField;
            }
            set
            {
                this.progressField = value;
            }
        }
        public System.DateTime UpdatedDate
        {
            get
            {
                return this.updatedDateField;
            }
            set
            {
                this.updatedDateField = value;
            }
        }
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public System.Nullable<System.DateTime> ScheduledStartTime
        {
            get
            {
                return this.scheduledStartTimeField;
            }
            set
            {
                this.scheduledStartTimeField = value;
            }
        }
        public string ActivityLogMessage
        {
            get
            {
                return this.activityLogMessageField;
            }
            set
            {
                this.activityLogMessageField = value;
            }
        }
    }
}
