/*
 * Data contract pairing an object id and a file name with two byte counts, BytesVerified and
 * Length. Serialization reads and writes the private DataMember fields, and the properties are
 * plain pass-throughs with no checks.
 */
using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Represents a single row in the UploadingFile table
    /// </summary>
    [DataContract]
    public class UploadingFile
    {
        #region Member variables

        [DataMember]
        private Guid _ObjectID;
        [DataMember]
        private String _FileName;
        /// <summary>
        /// Both counts are 64-bit, so sizes beyond the 32-bit range fit. The class does not relate
        /// BytesVerified to Length, so any bound between them is kept by the code that sets them.
        /// </summary>
        [DataMember]
        private long _BytesVerified;
        [DataMember]
        private long _Length;

        #endregion

        #region Member propeties

        public Guid ObjectID
        {
            get { return _ObjectID; }
            set
            {
                _ObjectID = value;
            }
        }

        public String FileName
        {
            get { return _FileName; }
            set
            {
                _FileName = value;
            }
        }

        public long BytesVerified
        {
            get { return _BytesVerified; }
            set
            {
                _BytesVerified = value;
            }
        }

        public long Length
        {
            get { return _Length; }
            set
            {
                _Length = value;
            }
        }

        #endregion

        #region ExtendedProperties

        /// <summary>
        /// Field initializers do not run during deserialization, so this default covers only
        /// instances built with new.
        /// </summary>
        [DataMember]
        private UploadingFileExtendedProperties extendedProperties = new UploadingFileExtendedProperties();
        public UploadingFileExtendedProperties ExtendedProperties
        {
            get { return extendedProperties; }
            set { extendedProperties = value; }
        }

        [DataContract]
        public class UploadingFileExtendedProperties
        {

            public UploadingFileExtendedProperties()
            {
            }
        }

        #endregion
    }
}
