/*
 * Describes copying one file from a source path in one content store to a target path in another,
 * with an IsData flag for each side, as a data contract serialized through its private fields.
 */
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class CopyFileTask
    {
        [DataMember]
        private string _SourceFilePath;
        /// <summary>
        /// Source and target each pair a path with a content store id and an IsData flag. The
        /// properties store whatever they are given, so a null path, or a store id of 0 (the int
        /// default when unset), passes through unchecked.
        /// </summary>
        [DataMember]
        private int _SourceContentStoreId;
        [DataMember]
        private bool _SourceIsData;
        [DataMember]
        private string _TargetFilePath;
        [DataMember]
        private int _TargetContentStoreId;
        [DataMember]
        private bool _TargetIsData;
	
	    [DataMember]
		private CopyFileTaskExtendedProperties extendedProperties = new CopyFileTaskExtendedProperties();
		public CopyFileTaskExtendedProperties ExtendedProperties
		{
			get
			{
				return extendedProperties;
			}
			set
			{
				extendedProperties = value;
			}
		}
		public string SourceFilePath
		{
			get
			{
				return _SourceFilePath;
			}
			set
			{
				_SourceFilePath = value;
			}
		}
		public int SourceContentStoreId
		{
			get
			{
				return _SourceContentStoreId;
			}
			set
			{
				_SourceContentStoreId = value;
			}
		}
		public bool SourceIsData
		{
			get
			{
				return _SourceIsData;
			}
			set
			{
				_SourceIsData = value;
			}
		}
		public string TargetFilePath
		{
			get
			{
				return _TargetFilePath;
			}
			set
			{
				_TargetFilePath = value;
			}
		}
		public int TargetContentStoreId
		{
			get
			{
				return _TargetContentStoreId;
			}
			set
			{
				_TargetContentStoreId = value;
			}
		}
		public bool TargetIsData
		{
			get
			{
				return _TargetIsData;
			}
			set
			{
				_TargetIsData = value;
			}
		}



		[DataContract]
		public class CopyFileTaskExtendedProperties
		{
		}
	}
}
