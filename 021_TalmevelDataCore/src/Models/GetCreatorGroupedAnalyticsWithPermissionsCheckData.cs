/*
 * Carries one row of grouped analytics across viewers: a time bucket, delivery, session and folder
 * identity, plus views, unique viewers and minutes viewed, with three byte members named for
 * aggregation. DataMember sits on the private fields, so serialization bypasses the properties.
 * Only BucketStart adds logic, relabelling an Unspecified DateTime as Utc on both read and write.
 */
using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class GetCreatorGroupedAnalyticsWithPermissionsCheckData
    {
        /// <summary>
        /// Set here only for objects created with new. Deserialized instances take this field from
        /// the payload, because the serializer does not run field initializers.
        /// </summary>
        [DataMember]
        private GetCreatorGroupedAnalyticsWithPermissionsCheckDataExtendedProperties extendedProperties = new GetCreatorGroupedAnalyticsWithPermissionsCheckDataExtendedProperties();
        public GetCreatorGroupedAnalyticsWithPermissionsCheckDataExtendedProperties ExtendedProperties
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
	/// <summary>
	/// These three aggregation members are bytes, not bools, and are copied through as is, so any
	/// value from 0 to 255 is kept.
	/// </summary>
	[DataMember]
	private byte _AreBucketsAggregated;
	public byte AreBucketsAggregated
	{
		get
		{
			return this._AreBucketsAggregated;
		}
		set
		{
			 _AreBucketsAggregated = value;
		}
	}
	[DataMember]
	private byte _AreRootFoldersAggregated;
	public byte AreRootFoldersAggregated
	{
		get
		{
			return this._AreRootFoldersAggregated;
		}
		set
		{
			 _AreRootFoldersAggregated = value;
		}
	}
	[DataMember]
	private byte _AreFoldersAggregated;
	public byte AreFoldersAggregated
	{
		get
		{
			return this._AreFoldersAggregated;
		}
		set
		{
			 _AreFoldersAggregated = value;
		}
	}
	[DataMember]
	private bool? _IsViewerAnonymous;
	public bool? IsViewerAnonymous
	{
		get
		{
			return this._IsViewerAnonymous;
		}
		set
		{
			 _IsViewerAnonymous = value;
		}
	}
	[DataMember]
	private DateTime? _BucketStart;
	public DateTime? BucketStart
	{
		// The getter rechecks because deserialization fills _BucketStart without calling the
		// setter. The relabelled value is written back, so the work is done once.
		get
		{
			if (this._BucketStart.HasValue == true)
			{
				if (this._BucketStart.Value.Kind == DateTimeKind.Unspecified)
				{
					// Only the Kind changes: 14:30 Unspecified reads back as 14:30 Utc, with no
					// offset applied.
					this._BucketStart = DateTime.SpecifyKind( this._BucketStart.Value, DateTimeKind.Utc );
				}
			}
			return this._BucketStart;
		}
		set
		{
			 _BucketStart = value;
			if (this._BucketStart.HasValue == true)
			{
				if (this._BucketStart.Value.Kind == DateTimeKind.Unspecified)
				{
					this._BucketStart = DateTime.SpecifyKind( this._BucketStart.Value, DateTimeKind.Utc );
				}
			}
		}
	}
	[DataMember]
	private Guid? _DeliveryId;
	public Guid? DeliveryId
	{
		get
		{
			return this._DeliveryId;
		}
		set
		{
			 _DeliveryId = value;
		}
	}
	[DataMember]
	private string _SortableDeliveryIdentifier;
	public string SortableDeliveryIdentifier
	{
		get
		{
			return this._SortableDeliveryIdentifier;
		}
		set
		{
			 _SortableDeliveryIdentifier = value;
		}
	}
	[DataMember]
	private string _SessionName;
	public string SessionName
	{
		get
		{
			return this._SessionName;
		}
		set
		{
			 _SessionName = value;
		}
	}
	[DataMember]
	private Guid? _FolderId;
	public Guid? FolderId
	{
		get
		{
			return this._FolderId;
		}
		set
		{
			 _FolderId = value;
		}
	}
	[DataMember]
	private string _FolderName;
	public string FolderName
	{
		get
		{
			return this._FolderName;
		}
		set
		{
			 _FolderName = value;
		}
	}
	[DataMember]
	private Guid? _RootFolderId;
	public Guid? RootFolderId
	{
		get
		{
			return this._RootFolderId;
		}
		set
		{
			 _RootFolderId = value;
		}
	}
	[DataMember]
	private string _RootFolderName;
	public string RootFolderName
	{
		get
		{
			return this._RootFolderName;
		}
		set
		{
			 _RootFolderName = value;
		}
	}
	/// <summary>
	/// Views, UniqueViewers and MinutesViewed are non-nullable, so a figure absent from the payload
	/// reads as zero rather than null.
	/// </summary>
	[DataMember]
	private int _Views;
	public int Views
	{
		get
		{
			return this._Views;
		}
		set
		{
			 _Views = value;
		}
	}
	[DataMember]
	private int _UniqueViewers;
	public int UniqueViewers
	{
		get
		{
			return this._UniqueViewers;
		}
		set
		{
			 _UniqueViewers = value;
		}
	}
	[DataMember]
	private double _MinutesViewed;
	public double MinutesViewed
	{
		get
		{
			return this._MinutesViewed;
		}
		set
		{
			 _MinutesViewed = value;
		}
	}
        [DataContract]
        public class GetCreatorGroupedAnalyticsWithPermissionsCheckDataExtendedProperties
        {
        }
    }
}
