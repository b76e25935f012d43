/*
 * Names the outcomes a cold-storage restore request can report.
 */
namespace Talmevel.Storage.ContentStore.Common.ColdStorage
{
	public enum ColdStorageRestoreRequestResult
	{
		Success,
		AlreadyRestored,
		/// <summary>
		/// Set to 3, so no member is 2, and the next two members become 4 and 5.
		/// </summary>
		ObjectNotFound = 3,
		ExpeditedRetrievalNotAvailable,
		UnknownFailure
	}
}
