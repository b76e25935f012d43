/*
 * Carries one row of grouped viewing analytics for a single viewer: a time bucket, the delivery,
 * session and folder it belongs to, and counts of views, minutes and sessions with three
 * completion figures. Each property is a pass-through over a private field marked DataMember, so
 * DataContract serialization moves the fields, not the properties. BucketStart is the one member
 * with logic: both accessors relabel an Unspecified DateTime as Utc, so a value leaves marked Utc
 * whichever path it came in by.
 */
using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class GetCreatorGroupedAnalyticsForViewerWithPermissionsCheckData
    {
        /// <summary>
        /// The initializer runs only for objects made with new. DataContractSerializer creates
        /// instances without running field initializers, so after deserialization this field holds
        /// whatever the payload carried.
        /// </summary>
        [DataMember]
        private GetCreatorGroupedAnalyticsForViewerWithPermissionsCheckDataExtendedProperties extendedProperties = new GetCreatorGroupedAnalyticsForViewerWithPermissionsCheckDataExtendedProperties();
        public GetCreatorGroupedAnalyticsForViewerWithPermissionsCheckDataExtendedProperties ExtendedProperties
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
	/// A byte rather than a bool, so any value from 0 to 255 passes through unchanged, and nothing
	/// here restricts it.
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
		// Deserialization writes _BucketStart directly and skips the setter, so the getter repeats
		// the check and stores the relabelled value back, which lets later reads skip the work.
		get
		{
			if (this._BucketStart.HasValue == true)
			{
				if (this._BucketStart.Value.Kind == DateTimeKind.Unspecified)
				{
					// SpecifyKind keeps the ticks and changes only the Kind: 09:00 Unspecified
					// becomes 09:00 Utc, not a converted time. Local and Utc values are returned
					// untouched.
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
	[DataMember]
	private int _UniqueSessions;
	public int UniqueSessions
	{
		get
		{
			return this._UniqueSessions;
		}
		set
		{
			 _UniqueSessions = value;
		}
	}
	/// <summary>
	/// The three completion figures use different nullable widths (long, int, byte), so each can be
	/// absent on its own, and CompletionLowest can hold only 0 to 255.
	/// </summary>
	[DataMember]
	private long? _CompletionHighest;
	public long? CompletionHighest
	{
		get
		{
			return this._CompletionHighest;
		}
		set
		{
			 _CompletionHighest = value;
		}
	}
	[DataMember]
	private int? _CompletionMiddle;
	public int? CompletionMiddle
	{
		get
		{
			return this._CompletionMiddle;
		}
		set
		{
			 _CompletionMiddle = value;
		}
	}
	[DataMember]
	private byte? _CompletionLowest;
	public byte? CompletionLowest
	{
		get
		{
			return this._CompletionLowest;
		}
		set
		{
			 _CompletionLowest = value;
		}
	}
        [DataContract]
        public class GetCreatorGroupedAnalyticsForViewerWithPermissionsCheckDataExtendedProperties
        {
        }
    }
}
