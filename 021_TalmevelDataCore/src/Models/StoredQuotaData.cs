/*
 * Serializable pair of a stream's public Guid and its duration as a double, with an empty
 * extended-properties slot. Serialization moves the private DataMember fields directly.
 */
using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class StoredQuotaData
    {
        [DataMember]
        private StoredQuotaDataExtendedProperties extendedProperties = new StoredQuotaDataExtendedProperties();
        public StoredQuotaDataExtendedProperties ExtendedProperties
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
	private Guid _StreamPublicId;
	public Guid StreamPublicId
	{
		get
		{
			return this._StreamPublicId;
		}
		set
		{
			 _StreamPublicId = value;
		}
	}
	/// <summary>
	/// Stored as a double, so fractional durations survive serialization. This type fixes no unit.
	/// </summary>
	[DataMember]
	private double _StreamDuration;
	public double StreamDuration
	{
		get
		{
			return this._StreamDuration;
		}
		set
		{
			 _StreamDuration = value;
		}
	}
        [DataContract]
        public class StoredQuotaDataExtendedProperties
        {
        }
    }
}
