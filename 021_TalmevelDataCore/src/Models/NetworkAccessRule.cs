/*
 * Holds one network access rule: its id, the id of the group it belongs to, a friendly name, a
 * rule type and the rule value as text. It is serialized as a data contract through its private
 * fields.
 */
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class NetworkAccessRule
    {
        [DataMember]
        private long _Id;
        [DataMember]
        private long _NetworkAccessRuleGroupId;
        [DataMember]
        private string _FriendlyName;
        /// <summary>
        /// The rule value is kept as an uninterpreted string next to its type, so nothing in this
        /// class parses or validates it against NetworkAccessRuleType. The property setters do no
        /// checking of either.
        /// </summary>
        [DataMember]
        private NetworkAccessRuleType _NetworkAccessRuleType;
        [DataMember]
        private string _NetworkAccessRuleValue;
	
	    [DataMember]
		private NetworkAccessRuleExtendedProperties extendedProperties =     new NetworkAccessRuleExtendedProperties();
		public NetworkAccessRuleExtendedProperties ExtendedProperties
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
		public long Id
		{
			get
			{
				return _Id;
			}
			set
			{
				_Id = value;
			}
		}
		public long NetworkAccessRuleGroupId
		{
			get
			{
				return _NetworkAccessRuleGroupId;
			}
			set
			{
				_NetworkAccessRuleGroupId = value;
			}
		}
		public string FriendlyName
		{
			get
			{
				return _FriendlyName;
			}
			set
			{
				_FriendlyName = value;
			}
		}
		public NetworkAccessRuleType NetworkAccessRuleType
		{
			get
			{
				return _NetworkAccessRuleType;
			}
			set
			{
				_NetworkAccessRuleType = value;
			}
		}
		public string NetworkAccessRuleValue
		{
			get
			{
				return _NetworkAccessRuleValue;
			}
			set
			{
				_NetworkAccessRuleValue = value;
			}
		}



		[DataContract]
		public class NetworkAccessRuleExtendedProperties
		{
		}
	}
}
