using System;
using Amazon.S3;
using Amazon.S3.Model;
using System.IO;
using Talmevel.Common;
using Talmevel.Common.Helpers;
using Talmevel.Log.Application;
using Talmevel.LoggerLib;
using EventDefinition = Talmevel.LoggerLib.EventDefinition;
using Talmevel.Storage.ContentStore.Common;
using Talmevel.Storage.S3;
using Talmevel.Shared.Utilities;
using Amazon.S3.Util;
using Amazon.S3.Transfer;
using System.Net;
using System.Collections.Generic;
using Talmevel.Cloud.Common.Aws;
using Polly;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace Talmevel.Storage
{
  /// <summary>
  /// A helper class for the AWS SDK.
  /// 
  /// 
  /// Class reference at http://awsdocs.s3.amazonaws.com/S3/latest/s3-dg.pdf
  /// </summary>
  public static class S3Wrapper
  {
    /// <summary>
    /// Creates an S3 folder
    /// </summary>
    /// <param name="s3Client">Client used to connect to S3</param>
    /// <param name="acl">Bucket level ACL type</param>
    /// <param name="additionalHeaders">Additional Headers</param>
    /// <param name="folderKey">Full path to folder</param>
    /// <returns>true if successful; throws exceptions otherwise</returns>
    public static bool CreateFolder(AmazonS3Client s3Client, S3CannedACL acl, WebHeaderCollection additionalHeaders,
        string bucketName, string folderKey)
    {
      // The null checks run before the key is changed, so an empty folder key fails here and never
      // becomes a bare "/" object.
      ChkArg.IsNotNull(s3Client, "s3Client");
      ChkArg.IsNotNull(acl, "acl");
      ChkArg.IsNotNull(additionalHeaders, "additionalHeaders");
      ChkArg.IsNotNullOrEmpty(folderKey, "folderKey");

      // Folders in S3 must end with "/"
      if (!folderKey.EndsWith("/"))
      {
        // A key such as "media/2x" becomes "media/2x/", which S3 consoles treat as a folder
        // marker.
        folderKey += "/";
      }

      // The folder is an empty object with the trailing-slash key, encrypted with AES256 like the
      // files uploaded below.
      var putRequest = new PutObjectRequest
      {
        BucketName = bucketName,
        Key = folderKey,
        ContentBody = String.Empty,
        ServerSideEncryptionMethod = ServerSideEncryptionMethod.AES256,
        CannedACL = acl
      };

      // Always true here because the argument check above rejects null, but the loop also handles
      // an empty header collection by adding nothing.
      if (additionalHeaders != null)
      {
        foreach (var additionalHeader in additionalHeaders.Keys)
        {
          putRequest.Headers[(string)additionalHeader] = additionalHeaders[(string)additionalHeader];
        }
      }

      // The whole put is rerun by the shared retry and bulkhead policy, so a thrown exception,
      // including the one for 4xx results, can be retried there.
      return RetryBulkheadPolicy.Policy.Execute(() =>
      {
        var putResult = s3Client.PutObject(putRequest);

        // Any 200, 201 or 202 counts as success.
        if (putResult.HttpStatusCode == HttpStatusCode.OK || putResult.HttpStatusCode == HttpStatusCode.Accepted || putResult.HttpStatusCode == HttpStatusCode.Created)
        {
          return true;
        }
        else if ((int)putResult.HttpStatusCode >= 400)
        {
          // A status of 400 or above is turned into an exception even when the SDK returned
          // normally.
          throw new ApplicationException(string.Format("Unexpected http result from {0}: {1}", nameof(s3Client.PutObjectAsync), putResult.HttpStatusCode));
        }

        // A status between 203 and 399 returns false without throwing.
        return false;
      });
    }

    /// <summary>
    /// Uploads a local file, rerunning the whole upload, including any version cleanup, up to the
    /// given attempt count with the given sleep between tries.
    /// </summary>
    public static void PutObject(AmazonS3Client s3Client, S3CannedACL acl, WebHeaderCollection additionalHeaders,
      string bucketName, string unrootedObjectKey, string localPath, bool deletePriorVersions,
      int retryAttemptCount, TimeSpan retrySleepInterval, TimeSpan requestTimeout)
    {
      Exception finalException;
      if (!LanguageHelpers.ExecuteWithRetry(() =>
      {
        PutObjectWithoutRetry(s3Client, acl, additionalHeaders, bucketName, unrootedObjectKey, localPath, deletePriorVersions, requestTimeout);
      }, retryAttemptCount, retrySleepInterval, out finalException))
      {
        // Only the last failure is logged and wrapped; earlier failed attempts are not reported
        // here.
        Logger.Log(EventDefinition.Amazon_S3_PutObject_LocalPath_Exception, finalException, unrootedObjectKey, localPath, bucketName);
        throw new ApplicationException(string.Format(EventDefinition.Amazon_S3_PutObject_LocalPath_Exception.Message, unrootedObjectKey, localPath, bucketName), finalException);
      }
    }

    public static void PutObject(AmazonS3Client s3Client, S3CannedACL acl, WebHeaderCollection additionalHeaders,
      ContentStoreArguments contentStoreArguments, ContentStoreType contentStoreType, string rootedObjectKey, string localPath, bool deletePriorVersions,
      int retryAttemptCount, TimeSpan retrySleepInterval, TimeSpan requestTimeout)
    {
      // Splits a rooted key into its bucket and the key inside that bucket, based on the store
      // arguments and type.
      var (bucketName, unrootedObjectKey) = AsyncS3Wrapper.GetBucketAndUnrootedObjectKey(contentStoreArguments, contentStoreType, rootedObjectKey);

      PutObject(s3Client, acl, additionalHeaders, bucketName, unrootedObjectKey, localPath, deletePriorVersions, retryAttemptCount, retrySleepInterval, requestTimeout);
    }

    /// <summary>
    /// Single-attempt upload of a file, with optional removal of versions that existed before it.
    /// </summary>
    public static void PutObjectWithoutRetry(AmazonS3Client s3Client, S3CannedACL acl, WebHeaderCollection additionalHeaders,
                                string bucketName, string objectKey, string localPath, bool deletePriorVersions, TimeSpan requestTimeout)
    {
      // Stays null when no cleanup is asked for, and the delete step below is skipped in that
      // case.
      List<S3ObjectVersion> priorObjectVersions = null;

      if (deletePriorVersions)
      {
        // Versions are listed before the upload, so the new version is not in this list and
        // survives the cleanup.
        priorObjectVersions = GetObjectVersions(s3Client, bucketName, objectKey);
      }

      // The content type comes from the key's extension, not the local file's, so a key without an
      // extension gets the library's default type.
      using (var transferClient = new TransferUtility(s3Client))
      {
        // Initially only support overwriting existing blobs
        var putRequest = new TransferUtilityUploadRequest
                           {
                             BucketName = bucketName,
                             CannedACL = acl,
                             ContentType = AmazonS3Util.MimeTypeFromExtension(Path.GetExtension(objectKey)),
                             Key = objectKey,
                             FilePath = localPath,
                             ServerSideEncryptionMethod = ServerSideEncryptionMethod.AES256
                           };

        if (additionalHeaders != null)
        {
          foreach (var additionalHeader in additionalHeaders.Keys)
          {
            putRequest.Headers[(string)additionalHeader] = additionalHeaders[(string)additionalHeader];
          }
        }

        using (var cts = new CancellationTokenSource())
        {
          // A zero or negative timeout means the upload is not cancelled by time.
          if (requestTimeout > TimeSpan.Zero)
          {
            cts.CancelAfter(requestTimeout);
          }

          // Blocks the calling thread until the async transfer finishes or the token cancels it.
          AsyncHelper.RunSync(() =>
          {
            return transferClient.UploadAsync(putRequest, cts.Token);
          });
        }
      }

      // Old versions are removed only after a successful upload; a failed upload throws first and
      // leaves them in place.
      if (deletePriorVersions)
      {
        // Versions with the literal id "null" are kept, so an object written before versioning was
        // enabled is not removed here.
        DeleteObjectVersions(s3Client, bucketName, priorObjectVersions, false);
      }
    }

    /// <summary>
    /// Stream upload with retries; the stream must be seekable, because each attempt rewinds it to
    /// position 0.
    /// </summary>
    public static void PutObjectFromStream(AmazonS3Client s3Client, S3CannedACL acl, WebHeaderCollection additionalHeaders,
                                    string bucketName, string unrootedObjectKey, Stream stream, bool deletePriorVersions,
                                    int retryAttemptCount, TimeSpan retrySleepInterval, TimeSpan? warningDuration = null, TimeSpan? requestTimeout = null)
    {
      Exception finalException;
      if (!LanguageHelpers.ExecuteWithRetry(() =>
      {
        // If the previous attempt left the stream part way through, this rewinds it before the
        // next attempt; a failed seek makes the attempt fail.
        ChkExpect.AreEqual(0, stream.Seek(0, SeekOrigin.Begin), "Failed to seek to start of stream");
        InnerPutObjectWithoutRetry(s3Client, acl, additionalHeaders, bucketName, unrootedObjectKey, stream, deletePriorVersions, warningDuration, requestTimeout);
      }, retryAttemptCount, retrySleepInterval, out finalException))
      {
        // Only the final failure is logged and wrapped; the stream stays open for the caller
        // either way.
        Logger.Log(EventDefinition.Amazon_S3_PutObject_Stream_Exception, finalException, unrootedObjectKey);
        throw new ApplicationException(string.Format(EventDefinition.Amazon_S3_PutObject_Stream_Exception.Message, unrootedObjectKey), finalException);
      }
    }

    public static void PutObjectFromStream(AmazonS3Client s3Client, S3CannedACL acl, WebHeaderCollection additionalHeaders,
      ContentStoreArguments contentStoreArguments, ContentStoreType contentStoreType, string rootedObjectKey, Stream stream, bool deletePriorVersions,
      int retryAttemptCount, TimeSpan retrySleepInterval, TimeSpan? warningDuration = null, TimeSpan? requestTimeout = null)
    {
      // Same bucket and key split as the file overload.
      var (bucketName, unrootedObjectKey) = AsyncS3Wrapper.GetBucketAndUnrootedObjectKey(contentStoreArguments, contentStoreType, rootedObjectKey);

      PutObjectFromStream(s3Client, acl, additionalHeaders, bucketName, unrootedObjectKey, stream, deletePriorVersions, retryAttemptCount, retrySleepInterval, warningDuration, requestTimeout);
    }

    /// <summary>
    /// Single-attempt stream upload, timed so that slow uploads can be logged.
    /// </summary>
    private static void InnerPutObjectWithoutRetry(AmazonS3Client s3Client, S3CannedACL acl, WebHeaderCollection additionalHeaders,
      string bucketName, string objectKey, Stream stream, bool deletePriorVersions, TimeSpan? warningDuration, TimeSpan? requestTimeout)
    {
      // The callback runs when the timer is disposed, after the upload and cleanup finish or fail,
      // so the measured time includes the version listing and deletes.
      using (new ActionTimer(null,
        duration =>
        {
          // A null or zero warning duration turns the slow-upload log off.
          if (warningDuration != null && warningDuration > TimeSpan.Zero)
          {
            var effectiveWarningDuration = TimeSpan.Zero;

            if (duration > effectiveWarningDuration)
            {
              effectiveWarningDuration = duration;

              // A warning of 5 seconds and an upload that takes 7 seconds gets logged; one that
              // takes exactly 5 seconds does not.
              if (effectiveWarningDuration > warningDuration)
              {
                Logger.LogSafe(EventDefinition.ContentStore_PutObject_LongDuration, objectKey, duration, "");
              }
            }
          }
        }))
      {
        List<S3ObjectVersion> priorObjectVersions = null;

        if (deletePriorVersions)
        {
          // As with the file upload, the list is taken before the new version exists.
          priorObjectVersions = GetObjectVersions(s3Client, bucketName, objectKey);
        }

        // Initially only support overwriting existing blobs
        var putRequest = new TransferUtilityUploadRequest()
        {
          BucketName = bucketName,
          CannedACL = acl,
          ContentType = AmazonS3Util.MimeTypeFromExtension(Path.GetExtension(objectKey)),
          Key = objectKey,
          InputStream = stream,
          ServerSideEncryptionMethod = ServerSideEncryptionMethod.AES256
        };

        //we fully control the Stream, and we need to leave it open after this call so it can be closed elsewhere in the calling code.
        putRequest.AutoCloseStream = false;
        //we want to be sure it gets seek'd to the beginning because this is an idempotent retry-able call and on subsequent calls we may not be at position 0.
        putRequest.AutoResetStreamPosition = true;

        // Header names and values are copied across unchanged onto the upload request.
        if (additionalHeaders != null)
        {
          foreach (String additionalHeader in additionalHeaders.Keys)
          {
            putRequest.Headers[additionalHeader] = additionalHeaders[additionalHeader];
          }
        }

        using (var transferClient = new TransferUtility(s3Client))
        {
          using (var cts = new CancellationTokenSource())
          {
            // A null or non-positive timeout leaves the upload without a time limit.
            if (requestTimeout != null && requestTimeout.Value > TimeSpan.Zero)
            {
              cts.CancelAfter((TimeSpan)requestTimeout);
            }

            AsyncHelper.RunSync(() =>
            {
              return transferClient.UploadAsync(putRequest, cts.Token);
            });
          }
        }

        // Cleanup runs inside the timed block, so its time is also measured for the warning.
        if (deletePriorVersions)
        {
          DeleteObjectVersions(s3Client, bucketName, priorObjectVersions, false);
        }
      }
    }

    /// <summary>
    /// Deletes with retries; returns false when S3 reported the object as not found, and throws
    /// only after all attempts fail.
    /// </summary>
    public static bool DeleteObject(AmazonS3Client s3Client, string bucketName, string objectKey, bool deleteAllFileVersions,
                                    int retryAttemptCount, TimeSpan retrySleepInterval)
    {
      var result = false;
      Exception finalException;
      if (!LanguageHelpers.ExecuteWithRetry(() =>
      {
        result = DeleteObjectWithoutRetry(s3Client, bucketName, objectKey, deleteAllFileVersions);
      }, retryAttemptCount, retrySleepInterval, out finalException))
      {
        Logger.Log(EventDefinition.Amazon_S3_DeleteObject_Exception, finalException, objectKey);
        throw new ApplicationException(string.Format(EventDefinition.Amazon_S3_DeleteObject_Exception.Message, objectKey), finalException);
      }
      return result;
    }

    /// <summary>
    /// With deleteAllFileVersions every listed version under the key prefix is removed, including
    /// "null" versions; otherwise a plain delete is sent, which on a versioned bucket adds a delete
    /// marker.
    /// </summary>
    public static bool DeleteObjectWithoutRetry(AmazonS3Client s3Client, string bucketName, string objectKey, bool deleteAllFileVersions)
    {
      bool result = false;

      try
      {
        if (deleteAllFileVersions)
        {
          // The listing is by prefix, but only versions whose key equals this key are kept, so
          // versions of "a/bc" are not deleted for "a/b".
          var objectVersions = GetObjectVersions(s3Client, bucketName, objectKey);
          result = DeleteObjectVersions(s3Client, bucketName, objectVersions, true);
        }
        else
        {
          var deleteObjectRequest = new DeleteObjectRequest
            {
              BucketName = bucketName,
              Key = objectKey
            };

              // A plain delete of a key that does not exist normally succeeds, so a missing object
              // still returns true on this path.
              s3Client.DeleteObject(deleteObjectRequest);

          result = true;
        }
      }
      catch (AmazonS3Exception ex)
      {
        Logger.Log(EventDefinition.Amazon_S3_DeleteObjectWithoutRetry_AmazonS3Exception, ex, objectKey, ex.StatusCode);
        // A not-found result is returned as false rather than an error, so the retry wrapper
        // counts it as success and does not try again.
        if (ex.StatusCode == HttpStatusCode.NotFound)
        {
          result = false;
        }
        else
        {
          throw;
        }
      }
      catch (Exception ex)
      {
        Logger.Log(EventDefinition.Amazon_S3_DeleteObjectWithoutRetry_Exception, ex, objectKey);
        // Every other failure is logged and rethrown so the caller's retry can handle it.
        throw;
              }

      return result;
    }

    /// <summary>
    /// If file versioning is turned on this gets all the versions of a given object.
    /// If versioning is not enabled there will just be a single version returned
    /// </summary>
    /// <returns>A collection of S3ObjectVersion's</returns>
    public static List<S3ObjectVersion> GetObjectVersions(AmazonS3Client s3Client, string bucketName, string objectKey)
    {
      // An empty key would be a prefix that matches the whole bucket, so it is rejected.
      ChkArg.IsNotNullOrEmpty(objectKey, "objectKey");

      List<S3ObjectVersion> objectVersions = new List<S3ObjectVersion>();
      string keyMarker = null;
      string versionMarker = null;
      bool shouldContinue = false;

      // Pages are fetched until S3 stops reporting a truncated result; each page uses the markers
      // from the one before.
      do
      {
        // Keep iterating futher unless Amazon tells us explicitly to stop
        shouldContinue = false;

        // The out markers are read on the next pass, so the first call starts with both markers
        // null.
        var pagedVersions = GetObjectVersionsPaged(s3Client, bucketName, objectKey, keyMarker, versionMarker, out shouldContinue, out keyMarker, out versionMarker);
        objectVersions.AddRange(pagedVersions.FindAll(v => v.Key == objectKey));
      }
      while (shouldContinue);

      return objectVersions;
    }

    /// <summary>
    /// If file versioning is turned on this gets all the versions of a given object as paged by the max number of records returned per page.
    /// If versioning is not enabled there will just be a single version return.
    /// Pass in key and version markers from a previous run if you wish to start retrieving versions starting at a given point in the version list.
    /// </summary>
    /// <param name="keyMarker">If passed the all the versions will be returned starting at the associated object with that key.
    /// IMPORTANT  Ignored if versionMarker is not also non-null or if deletePriorVersions is passed as false</param>
    /// <param name="versionMarker">If passed the all the versions will be returned of the object = keyMarker, starting from the version the passed in version.
    /// IMPORTANT  Ignored if keyMarker is not also non-null.</param>
    /// <param name="shouldContinue">To be interpreted as whether there are any more version to get.  We are only returning out a bool as we wish to interpret when should be stoping
    /// now not when should we be continuing as it is impossible to be certain exactly what the parameter would signify and whether it might not be true in cases where you want to say done
    /// but in this case as come from S3 definition of IsTruncated I think we can assume that S3 meaning is we should be safe for now.</param>
    /// <param name="nextKeyMarker">next key marker to pass in to continue to fetch more average</param>
    /// <param name="nextVersionMarker">next version marker to pass in to continue to fetch more average</param>
    /// <returns>A collection of S3ObjectVersion's</returns>
    public static List<S3ObjectVersion> GetObjectVersionsPaged(AmazonS3Client s3Client, string bucketName, string unrootedObjectKey, String keyMarker, String versionMarker, out bool shouldContinue, out String nextKeyMarker, out String nextVersionMarker)
    {
      // Initialize new out params
      shouldContinue = false;
      nextKeyMarker = null;
      nextVersionMarker = null;

      // Same empty-prefix guard as the full listing.
      ChkArg.IsNotNullOrEmpty(unrootedObjectKey, "objectKey");
      // S3 continues a version listing from a key and version pair, so the markers are accepted
      // only together.
      ChkArg.IsTrue((keyMarker == null && versionMarker == null) || (keyMarker != null && versionMarker != null), "Either keyMarker and versionMarker should both be null, or they should both be non-null.");

      List<S3ObjectVersion> objectVersions = new List<S3ObjectVersion>();
      // 1000 is the largest page S3 returns in one listing.
      const int numRecordsToReturn = 1000;

      var listVersionsRequest = new ListVersionsRequest
        {
          BucketName = bucketName,
          Prefix = unrootedObjectKey,
          MaxKeys = numRecordsToReturn,
          KeyMarker = keyMarker,
          VersionIdMarker = versionMarker
        };

        ListVersionsResponse listVersionsResponse = null;
        Exception finalException;
        // The listing call gets its own five attempts, 5 seconds apart; after that the last
        // exception is rethrown with its original stack trace.
        if (!LanguageHelpers.ExecuteWithRetry(() =>
        {
            listVersionsResponse = s3Client.ListVersions(listVersionsRequest);
        }, 5, TimeSpan.FromSeconds(5), out finalException))
        {
            ExceptionDispatchInfo.Capture(finalException).Throw();
        }

        // Push back info for new paging mechanism
            shouldContinue = listVersionsResponse.IsTruncated == true;
            // These are the markers the request was sent with, kept only when the page is not
            // truncated or is empty.
            nextKeyMarker = listVersionsResponse.KeyMarker;
            nextVersionMarker = listVersionsResponse.VersionIdMarker;

            // On a truncated page the next page starts after the last version returned, so no
            // version is listed twice.
            if (shouldContinue && listVersionsResponse.Versions?.Count > 0)
            {
                nextVersionMarker = listVersionsResponse.Versions[listVersionsResponse.Versions.Count - 1].VersionId;
                nextKeyMarker = listVersionsResponse.Versions[listVersionsResponse.Versions.Count - 1].Key;
            }

        objectVersions.AddRange(listVersionsResponse.Versions ?? new List<S3ObjectVersion>()); // The Version property is a collection of S3ObjectVersion objects.

      return objectVersions;
    }
    
    /// <summary>
    /// If file versioning is turned on this gets all the versions of a given object, as paged by the max number of records returned per page.
    /// If versioning is not enabled there will just be a single version returned.
    /// Pass in key and version markers from a previous run if you wish to start retrieving versions starting at a given point in the version list.
    /// </summary>
    /// <param name="keyMarker">If passed the all the versions will be returned starting at the associated object with that key.
    /// IMPORTANT  Ignored if versionMarker is not also non-null or if deletePriorVersions is passed as false</param>
    /// <param name="versionMarker">If passed the all the versions will be returned of the object = keyMarker, starting from the version the passed in version.
    /// IMPORTANT  Ignored if keyMarker is not also non-null.</param>
    /// <param name="shouldContinue">To be interpreted as whether there are any more version to get.  We are only returning out a bool as we wish to interpret when should be stoping
    /// now not when should we be continuing as it is impossible to be certain exactly what the parameter would signify and whether it might not be true in cases where you want to say done
    /// but in this case as come from S3 definition of IsTruncated I think we can assume that S3 meaning is we should be safe for now.</param>
    /// <param name="nextKeyMarker">next key marker to pass in to continue to fetch more average</param>
    /// <param name="nextVersionMarker">next version marker to pass in to continue to fetch more average</param>
    /// <returns>A collection of S3ObjectVersion's</returns>
    public static List<S3ObjectVersion> GetObjectVersionsPaged(AmazonS3Client s3Client, ContentStoreArguments contentStoreArguments, ContentStoreType contentStoreType, string rootedObjectKey, String keyMarker, String versionMarker, out bool shouldContinue, out String nextKeyMarker, out String nextVersionMarker)
    {
      // Resolves the bucket and key, then uses the same paging rules as the overload above.
      var (bucketName, unrootedObjectKey) = AsyncS3Wrapper.GetBucketAndUnrootedObjectKey(contentStoreArguments, contentStoreType, rootedObjectKey);

      return GetObjectVersionsPaged(s3Client, bucketName, unrootedObjectKey, keyMarker, versionMarker, out shouldContinue, out nextKeyMarker, out nextVersionMarker);
    }

    //We are going to use this more intenals which we did not originall design this wrapper class for so we need to expose some functionatlity in it.
    public static List<S3Object> ListObjectsPaged(AmazonS3Client s3Client, string bucketName, string objectKey, String marker, out bool shouldContinue, out String nextMarker)
    {
      // Initialize new out params
      shouldContinue = false;
      nextMarker = null;

      // Empty prefixes are rejected, so this never lists a whole bucket.
      ChkArg.IsNotNullOrEmpty(objectKey, "objectKey");

      List<S3Object> s3Objects = new List<S3Object>();
      const int numRecordsToReturn = 1000;

      var listObjectRequest = new ListObjectsRequest
      {
        BucketName = bucketName,
        Prefix = objectKey,
        MaxKeys = numRecordsToReturn,
        Marker = marker
      };

      ListObjectsResponse listObjectsResponse = null;
      Exception finalException;
      if (!LanguageHelpers.ExecuteWithRetry(() =>
      {
        listObjectsResponse = s3Client.ListObjects(listObjectRequest);
      }, 5, TimeSpan.FromSeconds(5), out finalException))
      {
        ExceptionDispatchInfo.Capture(finalException).Throw();
      }

      // Push back info for new paging mechanism
      shouldContinue = listObjectsResponse.IsTruncated == true;
      // S3 fills in NextMarker only when a delimiter is set, so with this request it can be null
      // even while the listing is truncated; the last key returned is used then.
      nextMarker = listObjectsResponse.NextMarker;
      if (shouldContinue && string.IsNullOrEmpty(nextMarker) && listObjectsResponse.S3Objects.Count > 0)
      {
        nextMarker = listObjectsResponse.S3Objects[listObjectsResponse.S3Objects.Count - 1].Key;
      }

      s3Objects.AddRange(listObjectsResponse.S3Objects ?? new List<S3Object>());

      return s3Objects;
    }

    /// <summary>
    /// Deletes one version with retries; the result is false only when S3 reported not found.
    /// </summary>
    public static bool DeleteObjectVersion(AmazonS3Client s3Client, string bucketName, S3ObjectVersion objectVersion,
                                    bool deleteNullVersionIds, int retryAttemptCount, TimeSpan retrySleepInterval)
    {
      var result = false;
      Exception finalException;
      if (!LanguageHelpers.ExecuteWithRetry(() =>
      {
        result = DeleteObjectVersionWithoutRetry(s3Client, bucketName, objectVersion, deleteNullVersionIds);
      }, retryAttemptCount, retrySleepInterval, out finalException))
      {
        Logger.Log(EventDefinition.Amazon_S3_DeleteObjectVersion_Exception, finalException, objectVersion.Key, objectVersion.VersionId);
        throw new ApplicationException(string.Format(EventDefinition.Amazon_S3_DeleteObjectVersion_Exception.Message, objectVersion.Key, objectVersion.VersionId), finalException);
      }
      return result;
    }
    public static bool DeleteObjectVersionWithoutRetry(AmazonS3Client s3Client, string bucketName, S3ObjectVersion objectVersion, bool deleteNullVersionIds)
    {
      ChkArg.IsNotNull(objectVersion, "objectVersion");
      bool result = false;

      try
      {
        var goAheadAndDelete = true;
        // "null" is the version id S3 gives objects written while versioning was off or suspended;
        // such a version is deleted only when the flag allows it.
        if (objectVersion.VersionId == "null")
        {
          goAheadAndDelete = deleteNullVersionIds;
        }

        if (goAheadAndDelete) 
        {
          var deleteObjectRequest = new DeleteObjectRequest
          {
            BucketName = bucketName,
            Key = objectVersion.Key,
            VersionId = objectVersion.VersionId
          };

              s3Client.DeleteObject(deleteObjectRequest);
        }

        // A skipped "null" version still counts as success.
        result = true;
        }
      catch (AmazonS3Exception ex)
      {
        Logger.Log(EventDefinition.Amazon_S3_DeleteObjectWithoutRetry_AmazonS3Exception, ex, objectVersion.Key, objectVersion.VersionId, ex.StatusCode);
        // Not found gives false without throwing, so the caller's retry stops.
        if (ex.StatusCode == HttpStatusCode.NotFound)
        {
          result = false;
        }
        else
        {
          throw;
        }
      }
      catch (Exception ex)
      {
          Logger.Log(EventDefinition.Amazon_S3_DeleteObjectWithoutRetry_Exception, ex, objectVersion.Key, objectVersion.VersionId);
        throw;
      }

      return result;
    }
    /// <summary>
    /// Every version is attempted even after one fails, and the result is true only if all
    /// succeeded. An empty list returns true.
    /// </summary>
    public static bool DeleteObjectVersions(AmazonS3Client s3Client, string bucketName, IEnumerable<S3ObjectVersion> objectVersions,
      bool deleteNullVersionIds)
    {
      ChkArg.IsNotNull(objectVersions, "objectVersions");
      bool result = true; // Optimistic
      foreach (S3ObjectVersion objectVersion in objectVersions)
      {
        // Three attempts with no sleep for each version; a version that still fails throws and
        // ends the loop.
        result &= DeleteObjectVersion(s3Client, bucketName, objectVersion, deleteNullVersionIds, 3, TimeSpan.FromSeconds(0));
      }

      return result;
    }

    // Delete versions using the multi-delete capability
    public static bool DeleteObjectVersionsBatchWithoutRetry(AmazonS3Client s3Client, string bucketName, IEnumerable<S3ObjectVersion> objectVersions, out DeleteObjectsException deleteObjectsException)
    {
      // Builds one multi-delete request for all versions; partial failures come back through the
      // out exception instead of being thrown.
      ChkArg.IsNotNull(objectVersions, "objectVersions");
      deleteObjectsException = null;

      bool result = false;

      var keyVersions = new List<KeyVersion>();

      // Build the key version list use in the multi-delete
      foreach (var objectVersion in objectVersions)
      {
        // S3 accepts at most 1000 keys in one multi-delete, so a longer sequence makes the request
        // fail.
        keyVersions.Add( new KeyVersion{ Key = objectVersion.Key, VersionId = objectVersion.VersionId } );
      }

      try
      {
        // Quiet mode makes S3 report only failed keys in the response.
        var multiObjectDeleteRequest = new DeleteObjectsRequest
        {
          BucketName = bucketName,
          Objects = keyVersions,
          Quiet = true
        };

          s3Client.DeleteObjects(multiObjectDeleteRequest);
        result = true;
      }
      catch (DeleteObjectsException ex)
      {
        Logger.Log(EventDefinition.Amazon_S3_DeleteObjectVersionsBatchWithoutRetry_Exception, ex);
        // The exception carries the per-key errors; the method returns false so the caller can
        // check which keys failed.
        deleteObjectsException = ex;
      }
      catch (Exception ex)
      {
        Logger.Log(EventDefinition.Amazon_S3_DeleteObjectVersionsBatchWithoutRetry_Exception, ex);
        throw;
      }
      return result;
    }
  }
}
