using Talmevel.Storage.ContentStore.Common;
using System;
using System.Runtime.Serialization;

namespace Talmevel.Tasks.Common
{
	/// <summary>Session file delete backend task metadata</summary>
	[Serializable]
	public class DeleteSessionFilesMetadata : BackendTaskMetadata
	{
		/// <summary> Session public ID </summary>
		[DataMember]
		public Guid SessionPublicId { get; set; }

		/// <summary>Content Store arguments to be re-used by the target worker.</summary>
		[DataMember]
		public ContentStoreArgumentsWithoutPassword ContentStoreArguments { get; set; }

		/// <summary>Metadata constructor</summary>
		/// <param name="sessionPublicId">Session public ID</param>
		/// <param name="contentStoreArguments">Content Store arguments re-used by the target worker</param>
		public DeleteSessionFilesMetadata(Guid sessionPublicId, ContentStoreArgumentsWithoutPassword contentStoreArguments) {
			// Stored as given with no check, so an empty Guid is accepted.
			this.SessionPublicId = sessionPublicId;
			// These arguments travel with the task so the target worker uses the same storage
			// settings. Null is not rejected.
			this.ContentStoreArguments = contentStoreArguments;
		}
	}
}
