using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// This class is used to hold data read from the FolderUserContentCreationTimes database table upon deserialization.
    /// This table stores the last time content was created by a specific user within a folder.
    /// </summary>
    [DataContract]
    public class FolderUserContentCreationTime
    {
        /// <summary>
        /// Created eagerly so a new instance never exposes a null ExtendedProperties.
        /// </summary>
        [DataMember]
        private FolderUserContentCreationTimeExtendedProperties extendedProperties = new FolderUserContentCreationTimeExtendedProperties();
        public FolderUserContentCreationTimeExtendedProperties ExtendedProperties
        {
            get { return this.extendedProperties; }
            set { this.extendedProperties = value; }
        }

        /// <summary>
        /// SessionGroupId and UserId together name the folder and user that this time belongs to.
        /// </summary>
        [DataMember]
        private int _SessionGroupId;

        [DataMember]
        private System.Guid _UserId;

        /// <summary>
        /// Held as a double rather than a DateTime, so none of the UTC relabelling used on DateTime
        /// members applies here.
        /// </summary>
        [DataMember]
        private double _LastContentCreationTime;

        
        public int SessionGroupId 
        {  
            get { return _SessionGroupId; }  
            set { _SessionGroupId = value; }  
        }

        public System.Guid UserId 
        {  
            get { return _UserId; }  
            set { _UserId = value; }  
        }

        public double LastContentCreationTime 
        {  
            get { return _LastContentCreationTime; }  
            set { _LastContentCreationTime = value; }  
        }
        
        /// <summary>
        /// Holds no members yet, so it serializes as an empty element.
        /// </summary>
        [DataContract]
        public class FolderUserContentCreationTimeExtendedProperties
        {
        }
    }
}
