// PENDING: placeholders until 032/033 (S5, issue 6) land (only the members the task parts call). The lead removes them.
global using ContentStoreArgumentsWithoutPassword = Talmevel.Storage.ContentStore.Common.ContentStoreArgumentsWithoutPassword;
namespace Talmevel.Storage.ContentStore.Async
{
    public interface IAsyncContentStore : System.IDisposable
    {
        System.Threading.Tasks.Task<System.IO.Stream> GetObjectAsync(string objectKey, System.Threading.CancellationToken cancellationToken);
        System.Threading.Tasks.Task PutObjectAsync(string objectKey, System.IO.Stream data, System.Threading.CancellationToken cancellationToken);
    }

    public class AsyncContentStoreFactory
    {
        public static readonly AsyncContentStoreFactory Instance = new AsyncContentStoreFactory();
        public IAsyncContentStore GetDataContentStore(Talmevel.Storage.ContentStore.Common.ContentStoreArguments contentStoreArguments) { throw new System.NotImplementedException(); }
    }
}

namespace Talmevel.Storage.ContentStore.Common
{
    [System.Serializable]
    public class ContentStoreArgumentsWithoutPassword { }
}

// 026's CodecParser (media, issue 12): only the members 036's MediaImportFastpathConfiguration calls.
namespace Talmevel.Common.Media
{
    public static class CodecParser
    {
        public static bool TryParseAudioCodecId(string codecName, out System.Guid? codecId) { throw new System.NotImplementedException(); }
        public static bool TryParseVideoCodecFourCC(string codecName, out uint? fourCC) { throw new System.NotImplementedException(); }
    }
}
