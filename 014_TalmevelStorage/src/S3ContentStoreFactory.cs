using Amazon;
using Amazon.S3;
using Amazon.S3.Model;
using Talmevel.Common;
using Talmevel.Common.Helpers;
using Talmevel.Settings;
using Talmevel.Log.Application;
using Talmevel.Storage.S3;
using Talmevel.Storage.ContentStore.Async;
using Talmevel.Storage.ContentStore.Common;
using Talmevel.Cloud.Common.Aws;
using Polly;

namespace Talmevel.Storage
{
  /// <summary>
  /// Factory for content stores based on AWS S3.
  /// 
  /// It creates the 'validated' version of the content store, which 
  /// returns information about whether or not specific files exist.
  /// </summary>
  public class S3ContentStoreFactory
  {
    /// <summary>
    /// Instance of the facade
    /// </summary>
    public static readonly S3ContentStoreFactory Instance = new S3ContentStoreFactory();

    /// <summary>
    /// Default constructor
    /// </summary>
    public S3ContentStoreFactory()
    {
      // no base object instantiation necessary
    }

    /// <summary>
    /// Wraps a new S3ContentStore in the validating layer, so each call builds a fresh inner store
    /// from the given arguments rather than sharing one.
    /// </summary>
    public IContentStore MakeValidated(ContentStoreArguments contentStoreArguments)
    {
      // The inner store is only reachable through the wrapper, which lets callers ask whether
      // specific files exist.
      return new ValidatedS3ContentStore(new S3ContentStore(contentStoreArguments));
    }
  }
}
