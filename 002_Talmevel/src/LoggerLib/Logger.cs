#region

using System.Collections;
using System.Diagnostics;
using System.Linq;

using Microsoft.Practices.EnterpriseLibrary.Logging;
using Talmevel.Cloud.Common;
using Talmevel.Common;
using Talmevel.Shared.Logging;
using Talmevel.Shared;
using SharedLoggingProviders;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Web;
using System.Text;
using System.Collections.Specialized;

#endregion

namespace Talmevel.LoggerLib
{
    /// <summary>
    /// Static entry point that converts an event into an Enterprise Library LogEntry. Every public
    /// overload ends in the private seven-argument Log, so filtering, truncation and exception
    /// swallowing all happen in one place.
    /// </summary>
    public static class Logger
    {
        /// <summary>
        /// This lock guards the emit flag for the getter and setter. The private Log method reads
        /// the volatile field directly and does not take the lock.
        /// </summary>
        private static object emitLogMessagesDuringTestExecutionLock = new object();
        private static volatile bool emitLogMessagesDuringTestExecutionValue = false;
        /// <summary>
        /// While MachineInfo.IsTestRun is true, this hook receives every event id, message and
        /// severity before the emit flag is checked. It therefore sees events even when nothing is
        /// written.
        /// </summary>
        public static Action<int, string, Severity> TestHook { get; set; }

        public static bool GetEmitLogMessagesDuringTestExecution()
        {
            lock (emitLogMessagesDuringTestExecutionLock)
            {
                return emitLogMessagesDuringTestExecutionValue;
            }
        }

        /// <summary>
        /// Returns the previous value so a test can restore it afterwards, for example: bool old =
        /// Set(true); ... Set(old);.
        /// </summary>
        public static bool SetEmitLogMessagesDuringTestExecution(bool value)
        {
            lock (emitLogMessagesDuringTestExecutionLock)
            {
                bool oldValue = emitLogMessagesDuringTestExecutionValue;
                emitLogMessagesDuringTestExecutionValue = value;
                return oldValue;
            }
        }

        /// <summary>
        /// For every log entry, we can attach a bunch of properties to the extendedProperties map.
        /// This class simplifies the handling of these entries so that we don't have to worry about
        /// handling NULL values in multiple places.  It also prevents us from using 13 lines of
        /// code to replace exception logging.
        /// </summary>
        /// <param name="dictionary">The dictionary to which to add this value</param>
        /// <param name="name">The name of the entry in the dictionary</param>
        /// <param name="value">The value of this entry</param>
        private static void LogNameValuePair(Dictionary<string, object> dictionary, string name, object value)
        {
            // Both the dictionary and the name must be present, and an empty name fails here.
            // Because this runs inside Log's try block, a caller-supplied property with an empty
            // key is dropped together with the whole entry.
            ChkArg.IsNotNull(dictionary, nameof (dictionary));
            ChkArg.IsNotNullOrEmpty(name, nameof (name));

            // A null value is stored as the literal text "null", so every key that is added still
            // appears in the log output.
            if (value == null)
            {
                // The dictionary indexer is used, so a duplicate key overwrites the earlier value.
                // For example, a caller property named "Exception" replaces the formatted
                // exception.
                dictionary[name] = "null";
            }
            else
            {
                dictionary[name] = PropertyFormatter.Format(value);
            }
        }

        /// <summary>
        /// The formatter chooses providers by exact runtime type. Values of other types depend on
        /// PropertyFormatter's own fallback.
        /// </summary>
        private static readonly PropertyFormatter PropertyFormatter =
            new PropertyFormatter(
                new Dictionary<Type, IEnumerable<IPropertyProvider>>
                {
                    {typeof(Dictionary<string, object>), new IPropertyProvider[] {new PropertiesProvider()}},
                    {typeof(HttpContext), new IPropertyProvider[] {new HttpContextProvider()}},
                    {typeof(HttpRequest), new IPropertyProvider[] {new HttpRequestProvider()}},
                    {typeof(HttpResponse), new IPropertyProvider[] {new HttpResponseProvider()}},
                    {typeof(NameValueCollection), new IPropertyProvider[] {new NameValueCollectionProvider()}},
                    {typeof(HttpCookieCollection), new IPropertyProvider[] {new HttpCookieCollectionProvider()}},
                });

        /// <summary>
        /// The HttpContext dump is replaced by URL, method and query string when the message plus
        /// the dump exceeds 25000 characters. For example, a 20000-character message with a
        /// 6000-character context gives 26000, so the dump is dropped.
        /// </summary>
        private const int DropHttpContextThreshold = 25000;
        /// <summary>
        /// Messages longer than this are cut to 20000 characters and " (truncated)" is appended,
        /// giving 20012 characters in total.
        /// </summary>
        private const int MaxMessageLength = 20000;

        /// <summary>
        /// A simple log method.  We don't know what the exception is, what class is throwing it, and we
        /// do not log any extended properties.  This is the method we use if a client requests a log
        /// without any additional information.
        /// </summary>
        /// <param name="exception">If not null, the exception to log</param>
        /// <param name="componentType">If not null, store the component type</param>
        /// <param name="eventId"> The eventId of the log entry</param>
        /// <param name="message">The message to log</param>
        /// <param name="severity">The severity</param>
        /// <param name="category">The category of the message</param>
        private static void Log(Exception exception, Type componentType, int eventId, string message, Severity severity, Category category)
        {
            Log(exception, componentType, eventId, message, severity, category, null /* inputProperties */);
        }

        /// <summary>
        /// A simple log method. We don't know what the exception is, and what class is throwing it.
        /// This method support logging extended properties.
        /// </summary>
        /// <param name="exception">If not null, the exception to log</param>
        /// <param name="componentType">If not null, store the component type</param>
        /// <param name="eventId">The eventId of the log entry</param>
        /// <param name="message">The message to log</param>
        /// <param name="severity">The severity</param>
        /// <param name="category">The category of the message</param>
        /// <param name="properties">Additional properties to write into the log event details dictionary</param>
        private static void Log(
            Exception exception,
            Type componentType,
            int eventId,
            string message,
            Severity severity,
            Category category,
            IDictionary<string, object> properties)
        {
            // This builder collects the exception text but is never placed in the entry. Only the
            // extended properties carry the exceptions.
            StringBuilder logMessage = new StringBuilder();

            // During test runs the hook fires first. The method then returns before any formatting
            // unless the emit flag is set.
            if (MachineInfo.IsTestRun)
            {
                // The hook is copied to a local first, so a concurrent set to null between the
                // check and the call cannot cause a NullReferenceException.
                Action<int, string, Severity> tempTestHook = TestHook;
                if (tempTestHook != null)
                {
                    tempTestHook(eventId, message, severity);
                }

                if (!emitLogMessagesDuringTestExecutionValue)
                {
                    return;
                }
            }

            // Everything from here on is inside a catch-all, so formatting or writer failures
            // never reach the caller. The exception to this is a null message, which is caught and
            // silently discarded along with the entry.
            try
            {
                Dictionary<String, Object> extendedProperties = new Dictionary<string, Object>();

                if (exception != null)
                {
                    // Flatten unwraps nested aggregates, so each leaf exception gets its own key:
                    // "Exception 0", "Exception 1", and so on. An aggregate with no inner
                    // exceptions adds no exception key.
                    if (exception is AggregateException)
                    {
                        AggregateException aE = (AggregateException)exception;

                        ReadOnlyCollection<Exception> exceptions = aE.Flatten().InnerExceptions;

                        for (int i = 0; i < exceptions.Count; i++)
                        {
                            LogNameValuePair(extendedProperties, "Exception " + i, exceptions[i]);
                            logMessage.AppendLine(exceptions[i].ToString());
                        }
                    }
                    else
                    {
                        LogNameValuePair(extendedProperties, "Exception", exception);
                        logMessage.AppendLine(exception.ToString());
                    }
                }

                if (componentType != null)
                {
                    // The assembly-qualified name is used so that types with the same short name
                    // in different assemblies can be told apart.
                    LogNameValuePair(extendedProperties, "Type Name", componentType.AssemblyQualifiedName);
                }

                if (properties != null)
                {
                    foreach (var property in properties)
                    {
                        LogNameValuePair(extendedProperties, property.Key, property.Value);
                    }
                }

                HttpContext httpContext = null;
                // HttpContext is captured only for errors and warnings, which keeps Info and
                // Verbose entries small. It is also absent off a request thread, where
                // HttpContext.Current is null.
                if (severity == Severity.Error || severity == Severity.Warning)
                {
                    httpContext = HttpContext.Current;
                    if (httpContext != null)
                    {
                        // Do not automatically log everything else in the HttpContext because it is too much.
                        LogNameValuePair(extendedProperties, "HttpContext", httpContext);
                    }
                }
                #pragma warning disable CS0618 // Type or member is obsolete
                // Truncation happens before the threshold check below, so that check sees a
                // message of at most 20012 characters.
                if (message.Length > MaxMessageLength)
                {
                    message = message.Substring(0, MaxMessageLength) + " (truncated)";
                }

                // The key is present only when httpContext was non-null above, so
                // httpContext.Request is reachable in this branch.
                if (extendedProperties.ContainsKey("HttpContext") &&
                    (message.Length + extendedProperties["HttpContext"].ToString().Length) > DropHttpContextThreshold)
                {
                    extendedProperties.Remove("HttpContext");
                    LogNameValuePair(extendedProperties, "HttpRequestUrl", httpContext.Request.Url);
                    LogNameValuePair(extendedProperties, "HttpRequestMethod", httpContext.Request.HttpMethod);
                    LogNameValuePair(extendedProperties, "HttpRequestQueryString", httpContext.Request.QueryString);
                }

                LogEntry logEntry = new LogEntry
                {
                    Message = message,
                    Severity = ConvertSeverity(severity),
                    ExtendedProperties = extendedProperties,
                    EventId = eventId,
                    Categories = new string[] { ConvertCategory(category) },
                    MachineName = Talmevel.Cloud.Common.ComputeEnvironment.InstanceMetadata.InstanceID,
                };
                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(logEntry);

                // When an error is logged - we flush the whole HTTP context list to ensure it all ends up in the log.
                if (severity == Severity.Error)
                {
                    Microsoft.Practices.EnterpriseLibrary.Logging.Logger.FlushContextItems();
                }
            }
            catch (Exception)
            {
                // We will not be able to log if we are trying to write to a non-existent db,
                // or if someone deleted the log file.  We don't want to write our own logging code
                // to handle this, so we just throw away the exception here.
            }
        }

        /// <summary>
        /// A simple log method.  We don't know what the exception is, what class is throwing it, and we
        /// do not log any extended properties.  This is the method we use if a client requests a log
        /// without any additional information.
        /// </summary>
        /// <param name="eventDef">The source message on which to base this log</param>
        /// <param name="formatArgs">The peramiters for the error messages</param>
        public static void Log(EventDefinition eventDef, params object[] formatArgs)
        {
            // A FormatException from a mismatch between the format string and its arguments is
            // handled in FormatMessage. Other format errors propagate to the caller, because this
            // call runs before the try block in Log.
            Log(null /* exception */, null /* componentType */,
                eventDef.Id, FormatMessage(eventDef, formatArgs), eventDef.Sev, eventDef.Category);
        }

        /// <summary>
        /// A simple log method. We don't know what the exception is, and what class is throwing it.
        /// This method support logging extended properties.
        /// </summary>
        /// <param name="eventDef">The source message on which to base this log</param>
        /// <param name="properties">Additional properties to write into the log event details dictionary</param>
        /// <param name="formatArgs">The peramiters for the error messages</param>
        public static void Log(EventDefinition eventDef, IDictionary<string, object> properties, params object[] formatArgs)
        {
            Log(null /* exception */, null /* componentType */,
                eventDef.Id, FormatMessage(eventDef, formatArgs), eventDef.Sev, eventDef.Category, properties);
        }

        /// <summary>
        /// A simple log method that logs, but we don't know what class is throwing the exception.
        /// </summary>
        /// <param name="eventDef">The source message on which to base this log</param>
        /// <param name="e">An exception thrown by this log</param>
        /// <param name="formatArgs">The peramiters for the error messages</param>
        public static void Log(EventDefinition eventDef, Exception e, params object[] formatArgs)
        {
            Log(e, null /* componentType */,
                eventDef.Id, FormatMessage(eventDef, formatArgs), eventDef.Sev, eventDef.Category);
        }

        /// <summary>
        /// A simple log method that logs, but we don't know what class is throwing the exception.
        /// This method support logging extended properties.
        /// </summary>
        /// <param name="eventDef">The source message on which to base this log</param>
        /// <param name="e">An exception thrown by this log</param>
        /// <param name="properties">Additional properties to write into the log event details dictionary</param>
        /// <param name="formatArgs">The peramiters for the error messages</param>
        public static void Log(EventDefinition eventDef, Exception e, IDictionary<string, object> properties, params object[] formatArgs)
        {
            Log(e, null /* componentType */,
                eventDef.Id, FormatMessage(eventDef, formatArgs), eventDef.Sev, eventDef.Category, properties);
        }

        /// <summary>
        /// A log method that takes a component type, and an exception.
        /// </summary>
        /// <param name="eventDef">The source message on which to base this log</param>
        /// <param name="e">An exception thrown by this log</param>
        /// <param name="componentType">The component type that is logging this entry.</param>
        /// <param name="formatArgs">The peramiters for the error messages</param>
        public static void Log(EventDefinition eventDef, Exception e, Type componentType, params object[] formatArgs)
        {
            Log(e, componentType,
                eventDef.Id, FormatMessage(eventDef, formatArgs), eventDef.Sev, eventDef.Category);
        }

        /// <summary>
        /// A method to log that never throws
        /// </summary>
        /// <param name="eventDef">The source message on which to base this log</param>
        /// <param name="e">An optional exception</param>
        /// <param name="properties">Additional properties to write into the log event details dictionary</param>
        public static void LogSafe(EventDefinition eventDef, Exception e = null, IDictionary<string, object> properties = null)
        {
            // The message is passed raw with no string.Format, so braces in eventDef.Message
            // cannot throw here.
            Log(e, null /* componentType */,
                eventDef.Id, eventDef.Message, eventDef.Sev, eventDef.Category, properties);
        }

        /// <summary>
        /// A method to log that never throws
        /// </summary>
        /// <typeparam name="TItem1">type of an item when MessageLogItem message format</typeparam>
        /// <param name="eventDef">The source message on which to base this log</param>
        /// <param name="item1">An item in the message definition</param>
        /// <param name="e">An optional exception</param>
        /// <param name="properties">Additional properties to write into the log event details dictionary</param>
        public static void LogSafe<TItem1>(EventDefinition<TItem1> eventDef, TItem1 item1, Exception e = null, IDictionary<string, object> properties = null)
        {
            Log(e, null /* componentType */,
                eventDef.Id, eventDef.GetFormattedMessage(item1), eventDef.Sev, eventDef.Category, properties);
        }

        /// <summary>
        /// A method to log that never throws
        /// </summary>
        /// <typeparam name="TItem1">type of the first item when MessageLogItem message format</typeparam>
        /// <typeparam name="TItem2">type of the second item when MessageLogItem message format</typeparam>
        /// <param name="eventDef">The source message on which to base this log</param>
        /// <param name="item1">The first item in the message definition</param>
        /// <param name="item2">The second item in the message definition</param>
        /// <param name="e">An optional exception</param>
        /// <param name="properties">Additional properties to write into the log event details dictionary</param>
        public static void LogSafe<TItem1, TItem2>(EventDefinition<TItem1, TItem2> eventDef, TItem1 item1, TItem2 item2, Exception e = null, IDictionary<string, object> properties = null)
        {
            Log(e, null /* componentType */,
                eventDef.Id, eventDef.GetFormattedMessage(item1, item2), eventDef.Sev, eventDef.Category, properties);
        }

        /// <summary>
        /// A method to log that never throws
        /// </summary>
        /// <typeparam name="TItem1">type of the first item when MessageLogItem message format</typeparam>
        /// <typeparam name="TItem2">type of the second item when MessageLogItem message format</typeparam>
        /// <typeparam name="TItem3">type of the third item when MessageLogItem message format</typeparam>
        /// <param name="eventDef">The source message on which to base this log</param>
        /// <param name="item1">The first item in the message definition</param>
        /// <param name="item2">The second item in the message definition</param>
        /// <param name="item3">The third item in the message definition</param>
        /// <param name="e">An optional exception</param>
        /// <param name="properties">Additional properties to write into the log event details dictionary</param>
        public static void LogSafe<TItem1, TItem2, TItem3>(EventDefinition<TItem1, TItem2, TItem3> eventDef, TItem1 item1, TItem2 item2, TItem3 item3, Exception e = null, IDictionary<string, object> properties = null)
        {
            Log(e, null /* componentType */,
                eventDef.Id, eventDef.GetFormattedMessage(item1, item2, item3), eventDef.Sev, eventDef.Category, properties);
        }

        /// <summary>
        /// A method to log that never throws
        /// </summary>
        /// <typeparam name="TItem1">type of the first item when MessageLogItem message format</typeparam>
        /// <typeparam name="TItem2">type of the second item when MessageLogItem message format</typeparam>
        /// <typeparam name="TItem3">type of the third item when MessageLogItem message format</typeparam>
        /// <typeparam name="TItem4">type of the fourth item when MessageLogItem message format</typeparam>
        /// <param name="eventDef">The source message on which to base this log</param>
        /// <param name="item1">The first item in the message definition</param>
        /// <param name="item2">The second item in the message definition</param>
        /// <param name="item3">The third item in the message definition</param>
        /// <param name="item4">The fourth item in the message definition</param>
        /// <param name="e">An optional exception</param>
        /// <param name="properties">Additional properties to write into the log event details dictionary</param>
        public static void LogSafe<TItem1, TItem2, TItem3, TItem4>(EventDefinition<TItem1, TItem2, TItem3, TItem4> eventDef, TItem1 item1, TItem2 item2, TItem3 item3, TItem4 item4, Exception e = null, IDictionary<string, object> properties = null)
        {
            Log(e, null /* componentType */,
                eventDef.Id, eventDef.GetFormattedMessage(item1, item2, item3, item4), eventDef.Sev, eventDef.Category, properties);
        }

        /// <summary>
        /// A method to log that never throws
        /// </summary>
        /// <typeparam name="TItem1">type of the first item when MessageLogItem message format</typeparam>
        /// <typeparam name="TItem2">type of the second item when MessageLogItem message format</typeparam>
        /// <typeparam name="TItem3">type of the third item when MessageLogItem message format</typeparam>
        /// <typeparam name="TItem4">type of the fourth item when MessageLogItem message format</typeparam>
        /// <typeparam name="TItem5">type of the fifth item when MessageLogItem message format</typeparam>
        /// <param name="eventDef">The source message on which to base this log</param>
        /// <param name="item1">The first item in the message definition</param>
        /// <param name="item2">The second item in the message definition</param>
        /// <param name="item3">The third item in the message definition</param>
        /// <param name="item4">The fourth item in the message definition</param>
        /// <param name="item5">The fifth item in the message definition</param>
        /// <param name="e">An optional exception</param>
        /// <param name="properties">Additional properties to write into the log event details dictionary</param>
        public static void LogSafe<TItem1, TItem2, TItem3, TItem4, TItem5>(EventDefinition<TItem1, TItem2, TItem3, TItem4, TItem5> eventDef, TItem1 item1, TItem2 item2, TItem3 item3, TItem4 item4, TItem5 item5, Exception e = null, IDictionary<string, object> properties = null)
        {
            Log(e, null /* componentType */,
                eventDef.Id, eventDef.GetFormattedMessage(item1, item2, item3, item4, item5), eventDef.Sev, eventDef.Category, properties);
        }

        /// <summary>
        /// A method to log that never throws
        /// </summary>
        /// <typeparam name="TItem1">type of the first item when MessageLogItem message format</typeparam>
        /// <typeparam name="TItem2">type of the second item when MessageLogItem message format</typeparam>
        /// <typeparam name="TItem3">type of the third item when MessageLogItem message format</typeparam>
        /// <typeparam name="TItem4">type of the fourth item when MessageLogItem message format</typeparam>
        /// <typeparam name="TItem5">type of the fifth item when MessageLogItem message format</typeparam>
        /// <typeparam name="TItem6">type of the sixth item when MessageLogItem message format</typeparam>
        /// <param name="eventDef">The source message on which to base this log</param>
        /// <param name="item1">The first item in the message definition</param>
        /// <param name="item2">The second item in the message definition</param>
        /// <param name="item3">The third item in the message definition</param>
        /// <param name="item4">The fourth item in the message definition</param>
        /// <param name="item5">The fifth item in the message definition</param>
        /// <param name="item6">The sixth item in the message definition</param>
        /// <param name="e">An optional exception</param>
        /// <param name="properties">Additional properties to write into the log event details dictionary</param>
        public static void LogSafe<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6>(EventDefinition<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6> eventDef, TItem1 item1, TItem2 item2, TItem3 item3, TItem4 item4, TItem5 item5, TItem6 item6, Exception e = null, IDictionary<string, object> properties = null)
        {
            Log(e, null /* componentType */,
                eventDef.Id, eventDef.GetFormattedMessage(item1, item2, item3, item4, item5, item6), eventDef.Sev, eventDef.Category, properties);
        }

        /// <summary>
        /// A method to log that never throws
        /// </summary>
        /// <typeparam name="TItem1">type of the first item when MessageLogItem message format</typeparam>
        /// <typeparam name="TItem2">type of the second item when MessageLogItem message format</typeparam>
        /// <typeparam name="TItem3">type of the third item when MessageLogItem message format</typeparam>
        /// <typeparam name="TItem4">type of the fourth item when MessageLogItem message format</typeparam>
        /// <typeparam name="TItem5">type of the fifth item when MessageLogItem message format</typeparam>
        /// <typeparam name="TItem6">type of the sixth item when MessageLogItem message format</typeparam>
        /// <typeparam name="TItem7">type of the seventh item when MessageLogItem message format</typeparam>
        /// <param name="eventDef">The source message on which to base this log</param>
        /// <param name="item1">The first item in the message definition</param>
        /// <param name="item2">The second item in the message definition</param>
        /// <param name="item3">The third item in the message definition</param>
        /// <param name="item4">The fourth item in the message definition</param>
        /// <param name="item5">The fifth item in the message definition</param>
        /// <param name="item6">The sixth item in the message definition</param>
        /// <param name="item7">The seventh item in the message definition</param>
        /// <param name="e">An optional exception</param>
        /// <param name="properties">Additional properties to write into the log event details dictionary</param>
        public static void LogSafe<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7>(EventDefinition<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7> eventDef, TItem1 item1, TItem2 item2, TItem3 item3, TItem4 item4, TItem5 item5, TItem6 item6, TItem7 item7, Exception e = null, IDictionary<string, object> properties = null)
        {
            Log(e, null /* componentType */,
                eventDef.Id, eventDef.GetFormattedMessage(item1, item2, item3, item4, item5, item6, item7), eventDef.Sev, eventDef.Category, properties);
        }

        /// <summary>
        /// A method to log that never throws
        /// </summary>
        /// <typeparam name="TItem1">type of the first item when MessageLogItem message format</typeparam>
        /// <typeparam name="TItem2">type of the second item when MessageLogItem message format</typeparam>
        /// <typeparam name="TItem3">type of the third item when MessageLogItem message format</typeparam>
        /// <typeparam name="TItem4">type of the fourth item when MessageLogItem message format</typeparam>
        /// <typeparam name="TItem5">type of the fifth item when MessageLogItem message format</typeparam>
        /// <typeparam name="TItem6">type of the sixth item when MessageLogItem message format</typeparam>
        /// <typeparam name="TItem7">type of the seventh item when MessageLogItem message format</typeparam>
        /// <typeparam name="TItem8">type of the eighth item when MessageLogItem message format</typeparam>
        /// <param name="eventDef">The source message on which to base this log</param>
        /// <param name="item1">The first item in the message definition</param>
        /// <param name="item2">The second item in the message definition</param>
        /// <param name="item3">The third item in the message definition</param>
        /// <param name="item4">The fourth item in the message definition</param>
        /// <param name="item5">The fifth item in the message definition</param>
        /// <param name="item6">The sixth item in the message definition</param>
        /// <param name="item7">The seventh item in the message definition</param>
        /// <param name="item8">The eighth item in the message definition</param>
        /// <param name="e">An optional exception</param>
        /// <param name="properties">Additional properties to write into the log event details dictionary</param>
        public static void LogSafe<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8>(EventDefinition<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8> eventDef, TItem1 item1, TItem2 item2, TItem3 item3, TItem4 item4, TItem5 item5, TItem6 item6, TItem7 item7, TItem8 item8, Exception e = null, IDictionary<string, object> properties = null)
        {
            Log(e, null /* componentType */,
                eventDef.Id, eventDef.GetFormattedMessage(item1, item2, item3, item4, item5, item6, item7, item8), eventDef.Sev, eventDef.Category, properties);
        }

        /// <summary>
        /// A method to log that never throws
        /// </summary>
        /// <typeparam name="TItem1">type of the first item when MessageLogItem message format</typeparam>
        /// <typeparam name="TItem2">type of the second item when MessageLogItem message format</typeparam>
        /// <typeparam name="TItem3">type of the third item when MessageLogItem message format</typeparam>
        /// <typeparam name="TItem4">type of the fourth item when MessageLogItem message format</typeparam>
        /// <typeparam name="TItem5">type of the fifth item when MessageLogItem message format</typeparam>
        /// <typeparam name="TItem6">type of the sixth item when MessageLogItem message format</typeparam>
        /// <typeparam name="TItem7">type of the seventh item when MessageLogItem message format</typeparam>
        /// <typeparam name="TItem8">type of the eighth item when MessageLogItem message format</typeparam>
        /// <typeparam name="TItem9">type of the ninth item when MessageLogItem message format</typeparam>
        /// <param name="eventDef">The source message on which to base this log</param>
        /// <param name="item1">The first item in the message definition</param>
        /// <param name="item2">The second item in the message definition</param>
        /// <param name="item3">The third item in the message definition</param>
        /// <param name="item4">The fourth item in the message definition</param>
        /// <param name="item5">The fifth item in the message definition</param>
        /// <param name="item6">The sixth item in the message definition</param>
        /// <param name="item7">The seventh item in the message definition</param>
        /// <param name="item8">The eighth item in the message definition</param>
        /// <param name="item9">The ninth item in the message definition</param>
        /// <param name="e">An optional exception</param>
        /// <param name="properties">Additional properties to write into the log event details dictionary</param>
        public static void LogSafe<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9>(EventDefinition<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9> eventDef, TItem1 item1, TItem2 item2, TItem3 item3, TItem4 item4, TItem5 item5, TItem6 item6, TItem7 item7, TItem8 item8, TItem9 item9, Exception e = null, IDictionary<string, object> properties = null)
        {
            Log(e, null /* componentType */,
                eventDef.Id, eventDef.GetFormattedMessage(item1, item2, item3, item4, item5, item6, item7, item8, item9), eventDef.Sev, eventDef.Category, properties);
        }

        /// <summary>
        /// A method to log that never throws
        /// </summary>
        /// <typeparam name="TItem1">type of the first item when MessageLogItem message format</typeparam>
        /// <typeparam name="TItem2">type of the second item when MessageLogItem message format</typeparam>
        /// <typeparam name="TItem3">type of the third item when MessageLogItem message format</typeparam>
        /// <typeparam name="TItem4">type of the fourth item when MessageLogItem message format</typeparam>
        /// <typeparam name="TItem5">type of the fifth item when MessageLogItem message format</typeparam>
        /// <typeparam name="TItem6">type of the sixth item when MessageLogItem message format</typeparam>
        /// <typeparam name="TItem7">type of the seventh item when MessageLogItem message format</typeparam>
        /// <typeparam name="TItem8">type of the eighth item when MessageLogItem message format</typeparam>
        /// <typeparam name="TItem9">type of the ninth item when MessageLogItem message format</typeparam>
        /// <typeparam name="TItem10">type of the tenth item when MessageLogItem message format</typeparam>
        /// <param name="eventDef">The source message on which to base this log</param>
        /// <param name="item1">The first item in the message definition</param>
        /// <param name="item2">The second item in the message definition</param>
        /// <param name="item3">The third item in the message definition</param>
        /// <param name="item4">The fourth item in the message definition</param>
        /// <param name="item5">The fifth item in the message definition</param>
        /// <param name="item6">The sixth item in the message definition</param>
        /// <param name="item7">The seventh item in the message definition</param>
        /// <param name="item8">The eighth item in the message definition</param>
        /// <param name="item9">The ninth item in the message definition</param>
        /// <param name="item10">The tenth item in the message definition</param>
        /// <param name="e">An optional exception</param>
        /// <param name="properties">Additional properties to write into the log event details dictionary</param>
        public static void LogSafe<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10>(EventDefinition<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10> eventDef, TItem1 item1, TItem2 item2, TItem3 item3, TItem4 item4, TItem5 item5, TItem6 item6, TItem7 item7, TItem8 item8, TItem9 item9, TItem10 item10, Exception e = null, IDictionary<string, object> properties = null)
        {
            Log(e, null /* componentType */,
                eventDef.Id, eventDef.GetFormattedMessage(item1, item2, item3, item4, item5, item6, item7, item8, item9, item10), eventDef.Sev, eventDef.Category, properties);
        }

        /// <summary>
        /// A method to log that never throws
        /// </summary>
        /// <typeparam name="TItem1">type of the first item when MessageLogItem message format</typeparam>
        /// <typeparam name="TItem2">type of the second item when MessageLogItem message format</typeparam>
        /// <typeparam name="TItem3">type of the third item when MessageLogItem message format</typeparam>
        /// <typeparam name="TItem4">type of the fourth item when MessageLogItem message format</typeparam>
        /// <typeparam name="TItem5">type of the fifth item when MessageLogItem message format</typeparam>
        /// <typeparam name="TItem6">type of the sixth item when MessageLogItem message format</typeparam>
        /// <typeparam name="TItem7">type of the seventh item when MessageLogItem message format</typeparam>
        /// <typeparam name="TItem8">type of the eighth item when MessageLogItem message format</typeparam>
        /// <typeparam name="TItem9">type of the ninth item when MessageLogItem message format</typeparam>
        /// <typeparam name="TItem10">type of the tenth item when MessageLogItem message format</typeparam>
        /// <typeparam name="TItem11">type of the eleventh item when MessageLogItem message format</typeparam>
        /// <param name="eventDef">The source message on which to base this log</param>
        /// <param name="item1">The first item in the message definition</param>
        /// <param name="item2">The second item in the message definition</param>
        /// <param name="item3">The third item in the message definition</param>
        /// <param name="item4">The fourth item in the message definition</param>
        /// <param name="item5">The fifth item in the message definition</param>
        /// <param name="item6">The sixth item in the message definition</param>
        /// <param name="item7">The seventh item in the message definition</param>
        /// <param name="item8">The eighth item in the message definition</param>
        /// <param name="item9">The ninth item in the message definition</param>
        /// <param name="item10">The tenth item in the message definition</param>
        /// <param name="item11">The eleventh item in the message definition</param>
        /// <param name="e">An optional exception</param>
        /// <param name="properties">Additional properties to write into the log event details dictionary</param>
        public static void LogSafe<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11>(EventDefinition<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11> eventDef, TItem1 item1, TItem2 item2, TItem3 item3, TItem4 item4, TItem5 item5, TItem6 item6, TItem7 item7, TItem8 item8, TItem9 item9, TItem10 item10, TItem11 item11, Exception e = null, IDictionary<string, object> properties = null)
        {
            Log(e, null /* componentType */,
                eventDef.Id, eventDef.GetFormattedMessage(item1, item2, item3, item4, item5, item6, item7, item8, item9, item10, item11), eventDef.Sev, eventDef.Category, properties);
        }


        /// <summary>
        /// Logs native (non-ESB) messages.
        /// </summary>
        internal static void Log(Exception exception, Type componentType, string message, Severity severity)
        {
            // Uses event id 0 and the Talmevel category. It is the path taken by Error and by
            // NativeLogger.
            Logger.Log(exception, componentType, 0, message, severity, Category.Talmevel);
        }

        /// <summary>
        /// Logs error.
        /// </summary>       
        public static void Error(string message, params object[] formatArgs)
        {
            // string.Format runs before Log's try block, so a bad format or a null message throws
            // to the caller.
            Logger.Log(null, null, string.Format(message, formatArgs), Severity.Error);
        }

        /// <summary>
        /// Logs warning.
        /// </summary>
        public static void Warning(string message, params object[] formatArgs)
        {
            Logger.Log(null, null, string.Format(message, formatArgs), Severity.Warning);
        }

        /// <summary>
        /// Logs an error message along with passed in Exception.
        /// </summary>
        public static void Error(Exception exception, string message, params object[] formatArgs)
        {
            Logger.Log(exception, null, string.Format(message, formatArgs), Severity.Error);
        }

        /// <summary>
        /// An unknown Severity throws ArgumentException. That exception is inside Log's try block,
        /// so the entry is silently dropped.
        /// </summary>
        private static TraceEventType ConvertSeverity(Severity severity)
        {
            switch (severity)
            {
                case Severity.Info:
                    return TraceEventType.Information;
                case Severity.Warning:
                    return TraceEventType.Warning;
                case Severity.Error:
                    return TraceEventType.Error;
                // Notset is mapped to Verbose. NativeLogger.Verbose relies on this mapping.
                case Severity.Notset:
                case Severity.Verbose:
                    return TraceEventType.Verbose;
                default:
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// Metric keeps its own category; Default (what definitions get when they name none) and Talmevel are
        /// written as Talmevel.
        /// </summary>
        private static string ConvertCategory(Category category)
        {
            switch (category)
            {
                case Category.Metric:
                    return "Metric";
                case Category.Default:
                case Category.Talmevel:
                    return "Talmevel";
                default:
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// When formatting fails, a second event reports the failure. The returned text embeds the
        /// raw template and the comma-joined arguments, so the original event is still written.
        /// </summary>
        private static string FormatMessage(EventDefinition eventDef, object[] formatArgs)
        {
            try
            {
                return String.Format(eventDef.Message, formatArgs);
            }
            catch (FormatException exception)
            {
                // This reports through LogSafe, which does not format, so a failure here cannot
                // recurse back into FormatMessage.
                LogSafe(
                    EventDefinition.Logger_FormatMessageFailed,
                    eventDef.Id,
                    exception);
                // A null argument is written as the literal text "null".
                return String.Format(
                    "String format failed for message \"{0}\", and arguments \"{1}\"",
                    eventDef.Message,
                    string.Join(",", (from item in formatArgs select item == null ? "null" : item.ToString()).ToArray()));
            }
        }
    }
}
