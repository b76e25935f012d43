/*
 * Maps a source prefix to a target prefix under a given mapping type, as a data contract
 * serialized through three private fields plus an empty extension object.
 */
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class CopyTaskPrefixMapping
    {
        [DataMember]
        private PrefixMappingType _MappingType;
        /// <summary>
        /// Both prefixes are stored exactly as given, with no check for null, empty or equal
        /// values.
        /// </summary>
        [DataMember]
        private string _SourcePrefix;
        [DataMember]
        private string _TargetPrefix;
	
	    /// <summary>
	    /// This can be replaced through the setter, including with null.
	    /// </summary>
	    [DataMember]
		private CopyTaskPrefixMappingExtendedProperties extendedProperties =     new CopyTaskPrefixMappingExtendedProperties();
		public CopyTaskPrefixMappingExtendedProperties ExtendedProperties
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
		public PrefixMappingType MappingType
		{
			get
			{
				return _MappingType;
			}
			set
			{
				_MappingType = value;
			}
		}
		public string SourcePrefix
		{
			get
			{
				return _SourcePrefix;
			}
			set
			{
				_SourcePrefix = value;
			}
		}
		public string TargetPrefix
		{
			get
			{
				return _TargetPrefix;
			}
			set
			{
				_TargetPrefix = value;
			}
		}



		[DataContract]
		public class CopyTaskPrefixMappingExtendedProperties
		{
		}
	}
}
