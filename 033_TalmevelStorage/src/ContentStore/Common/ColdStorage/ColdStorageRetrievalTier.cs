namespace Talmevel.Storage.ContentStore.Common.ColdStorage
{
	/// <summary>
	/// https://docs.aws.amazon.com/AmazonS3/latest/dev/restoring-objects.html#restore-object-restore-api
	/// </summary>
	public enum ColdStorageRetrievalTier
	{
		/// <summary>
		/// No explicit values, so reordering these members changes their numbers.
		/// </summary>
		Expedited,
		Standard,
		Bulk,

		/// <summary>
		/// No tier asked for: the store picks the fastest one the object's storage class allows.
		/// </summary>
		Unknown,
	}
}
