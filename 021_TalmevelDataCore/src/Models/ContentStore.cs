namespace Talmevel.Data.Core.Models
{
	using System.Linq;
	using System.Runtime.Serialization;
	using System.Xml.Linq;
	using Talmevel.Shared;
	using Talmevel.Shared.Helpers;
	using Talmevel.Shared.ObjectModel;
	using Talmevel.Storage.ContentStore.Common;


	/// <summary>
	/// Content store object
	/// </summary>
	[DataContract]
	public class ContentStore: IContentStore
	{
		/// <summary>
		/// Gets the replacement arguments from the content store
		/// </summary>
		public ContentStoreArguments Arguments
		{
			get
			{
				// The arguments are deserialized from the XML again on every read, so each read
				// returns a new object and changes made to it are not saved. A null ArgumentsXml
				// is passed straight to the serializer.
				return TalmevelSerializer.Deserialize<ContentStoreArguments>(this.ArgumentsXml, null);
			}
		}

		/// <summary>
		/// Gets or sets the extended properties
		/// </summary>
		public ContentStoreExtendedProperties ExtendedProperties
		{
			get
			{
				// The backing field starts as an empty instance, but the setter below accepts
				// null.
				return extendedProperties;
			}
			set
			{
				extendedProperties = value;
			}
		}

		/// <summary>
		/// Gets or sets the site base url
		/// </summary>
		[DataMember]
		private string _VirtualDirectory;

		/// <summary>
		/// Gets or sets the windows media server domain
		/// </summary>
		[DataMember]
		private string _WindowsMediaOnDemandDirectory;

		/// <summary>
		/// Gets or sets the content store arguments
		/// </summary>
		[DataMember]
		private XElement _Arguments;

		/// <summary>
		/// Gets or sets the extended properties
		/// </summary>
		[DataMember]
		private ContentStoreExtendedProperties extendedProperties = new ContentStoreExtendedProperties();

		/// <summary>
		/// Gets or sets the site base url
		/// </summary>
		public string VirtualDirectory
		{
			// The private fields carry the DataMember attributes, so the serialized member names
			// are the underscored field names. Renaming a field changes the wire format.
			get { return _VirtualDirectory; }
			set { _VirtualDirectory = value; }
		}

		/// <summary>
		/// Gets or sets the windows media server domain
		/// </summary>
		public string WindowsMediaOnDemandDirectory
		{
			get { return _WindowsMediaOnDemandDirectory; }
			set { _WindowsMediaOnDemandDirectory = value; }
		}

		/// <summary>
		/// Gets or sets the arguments as xml
		/// </summary>
		public XElement ArgumentsXml
		{
			get { return _Arguments; }
			set { _Arguments = value; }
		}

		/// <summary>
		/// Extended propperties for the content store 
		/// </summary>
		[DataContract]
		public class ContentStoreExtendedProperties
		{
		}
	}
}
