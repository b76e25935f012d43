/*
 * Names a user, an external provider, a current context and a target affiliation for a task of
 * this type, serialized as a data contract through its private fields.
 */
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class ExternalContextsForUserTask
    {
        [DataMember]
        private int _TargetAffiliationId;
        /// <summary>
        /// The three string fields accept null or empty values unchecked. Comparison or case
        /// handling of these strings is left entirely to the code that reads them.
        /// </summary>
        [DataMember]
        private string _ProviderName;
        [DataMember]
        private string _UserName;
        [DataMember]
        private string _CurrentContext;
	
	    [DataMember]
		private ExternalContextsForUserTaskExtendedProperties extendedProperties =     new ExternalContextsForUserTaskExtendedProperties();
		public ExternalContextsForUserTaskExtendedProperties ExtendedProperties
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
		public int TargetAffiliationId
		{
			get
			{
				return _TargetAffiliationId;
			}
			set
			{
				_TargetAffiliationId = value;
			}
		}
		public string ProviderName
		{
			get
			{
				return _ProviderName;
			}
			set
			{
				_ProviderName = value;
			}
		}
		public string UserName
		{
			get
			{
				return _UserName;
			}
			set
			{
				_UserName = value;
			}
		}
		public string CurrentContext
		{
			get
			{
				return _CurrentContext;
			}
			set
			{
				_CurrentContext = value;
			}
		}



		[DataContract]
		public class ExternalContextsForUserTaskExtendedProperties
		{
		}
	}
}
