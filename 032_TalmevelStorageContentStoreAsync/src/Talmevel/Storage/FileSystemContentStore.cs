using Talmevel.Storage.ContentStore.Common;

namespace Talmevel.Storage
{
	/// <summary>
	/// Content store on a local or mounted folder, which the content store factories hand out for a path and, off
	/// Windows, in place of a Windows share. It keeps the share store's key layout and behaviour (sync and async); its
	/// file operations go through the file-system helpers, which run on every platform.
	/// </summary>
	public class FileSystemContentStore : UNCContentStore
	{
		public FileSystemContentStore(ContentStoreArguments contentStoreArguments) : base(contentStoreArguments, anyPlatform: true)
		{
		}
	}
}
