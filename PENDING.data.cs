// PENDING: placeholders until 033 (S5) lands (only the members the data parts call). The lead removes them.
// 033's storage contracts (S5, issue 6): only the members 021 calls.
namespace Talmevel.Storage
{
    public interface IContentStoreFactory
    {
        Talmevel.Storage.ContentStore.Common.IContentStore GetDataContentStore(Talmevel.Storage.ContentStore.Common.ContentStoreArguments contentStoreArguments);
    }
}

namespace Talmevel.Storage.ContentStore.Common
{
    public interface IContentStore : System.IDisposable
    {
        System.IO.Stream GetObject(string objectKey);
        void PutObject(string objectKey, System.IO.Stream data);
        bool FileExists(string fileKey);
        bool DeleteObject(string objectKey);
        long DeleteFolder(string folderKey);
    }

    public class ContentStoreArguments { }
    public enum StorageClass { }
}

namespace Talmevel.Storage.ContentStore.Common.ColdStorage
{
    public enum ColdStorageRetrievalTier { }
}
