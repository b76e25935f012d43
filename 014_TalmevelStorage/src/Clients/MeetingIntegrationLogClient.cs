/*
 * Reads and writes JSON log objects in a logs content store that ContentStoreFactory opens from
 * the given arguments. Each public method opens and disposes its own store and asks it to preserve
 * key case before listing, reading or putting objects. No state is kept between calls. Exceptions
 * are logged through Logger.LogSafe and are not rethrown, so callers get whatever was collected so
 * far, or false from a write, rather than an exception.
 */
using Newtonsoft.Json;
using Talmevel.Log.Application;
using Talmevel.LoggerLib;
using EventDefinition = Talmevel.LoggerLib.EventDefinition;
using Talmevel.Storage.ContentStore.Common;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Talmevel.Storage.Clients
{
    /// <summary>
    ///  Client for retrieving logs for meeting integrations and SDK 
    /// </summary>
    public class MeetingIntegrationLogClient
    {
        /// <summary>
        /// Gets all folders in a directory without retries preserving case
        /// </summary>
        public static List<string> GetFoldersInDirectory(string directoryPath, ContentStoreArguments contentStoreArguments)
        {
            // A set is used because many keys can share the same first folder segment, and each
            // name should be returned once; the order of the returned list is not defined.
            HashSet<string> folderNames = new HashSet<string>();

            try
            {
                // A blank path or null arguments returns an empty list without opening a store.
                if (!string.IsNullOrWhiteSpace(directoryPath) && contentStoreArguments != null)
                {
                    using (var cs = ContentStoreFactory.Instance.GetLogsContentStore(contentStoreArguments))
                    {
                        // Ensure entires preserve case
                        EnsurePreserveCaseSetOnContentStore(cs);

                        foreach (var key in cs.EnumerateSubFolder(directoryPath, true, false))
                        {
                            // The key is assumed to begin with directoryPath. For example, with
                            // directoryPath "logs/a", the key "logs/a/m1/x.json" becomes
                            // "/m1/x.json", then "m1/x.json", which gives the folder "m1".
                            var subPath = key.ObjectKey.Substring(directoryPath.Length);
                            if (subPath.StartsWith("/"))
                            {
                                subPath = subPath.Substring(1);
                            }

                            // Only a segment followed by "/" is treated as a folder. A key such as
                            // "logs/a/x.json" reduces to "x.json", has no slash, and is skipped.
                            var index = subPath.IndexOf("/");
                            if (index >= 0)
                            {
                                var folderName = subPath.Substring(0, index);
                                if (!folderNames.Contains(folderName))
                                {
                                    folderNames.Add(folderName);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // If enumeration fails partway, the names gathered before the failure are still
                // returned.
                Logger.LogSafe(EventDefinition.MeetingIntegrationLogClient_GetFoldersInDirectory_Exception, directoryPath, e);
            }

            return folderNames.ToList();
        }

        /// <summary>
        /// Ensures the preserve case with exception fallback
        /// </summary>
        private static void EnsurePreserveCaseSetOnContentStore(IContentStore logsContentStore)
        {
            try
            {
                // A store that does not support the setter throws NotImplementedException, which
                // is swallowed so the caller carries on with the store's own case handling. Any
                // other exception reaches the caller's catch.
                logsContentStore.PreserveCase = true;
            }
            catch (NotImplementedException)
            {
            }
        }

        /// <summary>
        /// Gets all logs in a directory preserving case as we want and without retries
        /// </summary>
        public static Dictionary<string, T> GetLogsInDirectory<T>(string directoryPath, ContentStoreArguments contentStoreArguments)
        {
            // The result maps each object key to its deserialized content.
            Dictionary<string, T> logEvents = new Dictionary<string, T>();

            try
            {
                if (!string.IsNullOrWhiteSpace(directoryPath) && contentStoreArguments != null)
                {
                    using (var cs = ContentStoreFactory.Instance.GetLogsContentStore(contentStoreArguments))
                    {
                        // Ensure entires preserve case
                        EnsurePreserveCaseSetOnContentStore(cs);

                        // Each enumerated object is fetched with GetObjectWithoutRetry, so a
                        // failed read is not attempted again.
                        foreach (var key in cs.EnumerateSubFolder(directoryPath, false, false))
                        {
                            using (var stream = cs.GetObjectWithoutRetry(key.ObjectKey))
                            {
                                using (StreamReader reader = new StreamReader(stream))
                                {
                                    // The inner try logs and skips one unparsable file (or a
                                    // failed Add) so the remaining files are still read.
                                    try
                                    {
                                        var logEvent = JsonConvert.DeserializeObject<T>(reader.ReadToEnd());
                                        logEvents.Add(key.ObjectKey, logEvent);
                                    }
                                    catch (Exception e)
                                    {
                                        Logger.LogSafe(EventDefinition.MeetingIntegrationLogClient_GetLogsInDirectory_FileParse_Exception, directoryPath, key.ObjectKey, e);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // A failure outside a single file's parse, such as opening the store or
                // enumerating, returns the entries read up to that point.
                Logger.LogSafe(EventDefinition.MeetingIntegrationLogClient_GetLogsInDirectory_Exception, directoryPath, e);
            }

            return logEvents;
        }

        /// <summary>
        /// Writes meeting integration logs to test external location
        /// </summary>
        /// <typeparam name="T">Event log definition to write to JSON</typeparam>
        /// <param name="path">Path to write log to</param>
        /// <param name="eventLog">Log event log information</param>
        /// <param name="contentStoreArguments">Configuration information used to connect to delegated content storage</param>
        /// <returns>True upon success writing log location, false otherwise</returns>
        public static bool WriteLogToLocation<T>(string path, T eventLog, ContentStoreArguments contentStoreArguments)
        {
            var success = false;

            try
            {
                // A null event, a blank path or null arguments returns false without writing
                // anything.
                if (eventLog != null && !string.IsNullOrWhiteSpace(path) && contentStoreArguments != null)
                {
                    // The event is written as indented JSON encoded as UTF-8 bytes.
                    var jsonMsg = JsonConvert.SerializeObject(eventLog, Formatting.Indented);

                    using (var contentStream = new MemoryStream(Encoding.UTF8.GetBytes(jsonMsg)))
                    {
                        // The stream is positioned at its start so PutObject reads the full
                        // content.
                        contentStream.Position = 0;

                        using (var cs = ContentStoreFactory.Instance.GetLogsContentStore(contentStoreArguments))
                        {
                            // Ensure entires preserve case
                            EnsurePreserveCaseSetOnContentStore(cs);

                            cs.PutObject(path, contentStream);

                            // Success is set only after PutObject returns. An exception from
                            // serializing, opening the store or putting the object leaves it
                            // false.
                            success = true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Logger.LogSafe(EventDefinition.MeetingIntegrationLogClient_WriteLogToLocation_Exception, path, e);
            }

            return success;
        }
    }
}
