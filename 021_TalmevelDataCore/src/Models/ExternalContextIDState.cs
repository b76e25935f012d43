/*
 * Serializable record that pairs an external context string and an integer ID with a three-valued
 * State, plus an empty extended-properties slot. DataContract serialization reads and writes the
 * private fields directly, so the property accessors hold no logic of their own.
 */
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class ExternalContextIDState
    {
        [DataMember]
        private ExternalContextIDStateExtendedProperties extendedProperties = new ExternalContextIDStateExtendedProperties();
        public ExternalContextIDStateExtendedProperties ExtendedProperties
        {
             get
            {
                return this.extendedProperties;
            }
            set
            {
                this.extendedProperties = value;
            }
        }
	[DataMember]
	private string _ExternalContext;
	public string ExternalContext
	{
		get
		{
			return this._ExternalContext;
		}
		set
		{
			 _ExternalContext = value;
		}
	}
	[DataMember]
	private int _ID;
	public int ID
	{
		get
		{
			return this._ID;
		}
		set
		{
			 _ID = value;
		}
	}
	/// <summary>
	/// Nullable, so State can be true, false or unset, and an unset value is carried as null rather
	/// than false.
	/// </summary>
	[DataMember]
	private bool? _State;
	public bool? State
	{
		get
		{
			return this._State;
		}
		set
		{
			 _State = value;
		}
	}
        [DataContract]
        public class ExternalContextIDStateExtendedProperties
        {
        }
    }
}
