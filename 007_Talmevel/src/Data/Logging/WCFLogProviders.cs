/*
 * Groups four IPropertyProvider implementations that turn known objects into name-value
 * dictionaries for logging. Each GetProperties checks whether the value is its one type and, if
 * so, builds a new dictionary of chosen fields; otherwise it returns null. The two task providers
 * resolve the numeric task type id to a ServiceTaskType, which is the type ServiceTaskTypeProvider
 * handles.
 */
using Talmevel.Common;
using Talmevel.Server.Services;
using Talmevel.Shared;
using System.Collections.Generic;

namespace Talmevel.Data.Logging
{
    public class WCFLogProviders
    {
        /// <summary> Converts provided value into properties if known type </summary>
        public class ServiceTaskProvider : IPropertyProvider
        {
            public IDictionary<string, object> GetProperties(object value)
            {
                // Stays null unless the value is a ServiceTask; null is the result for every other
                // input, including null.
                IDictionary<string, object> properties = null;

                ServiceTask task = value as ServiceTask;
                if (task != null)
                {
                    // Stores the resolved task type rather than the raw id, so the dictionary
                    // carries the type object.
                    ServiceTaskType taskType = ServiceTaskTypes.ServiceTaskTypeFromID(task.ServiceTaskTypeID);
                    properties = new Dictionary<string, object>
                    {
                        { "TaskPublicID", task.TaskPublicID },
                        { "TaskID", task.TaskID },
                        { "ServiceTaskType", taskType },
                        { "DeliveryID", task.DeliveryID },
                        { "TranscriptionRequestID", task.TranscriptionRequestID }
                    };
                }

                return properties;
            }
        }

        /// <summary> Converts provided value into properties if known type </summary>
        public class ServiceTaskDescriptionProvider : IPropertyProvider
        {
            public IDictionary<string, object> GetProperties(object value)
            {
                IDictionary<string, object> properties = null;

                ServiceTaskDescription task = value as ServiceTaskDescription;
                if (task != null)
                {
                    ServiceTaskType taskType = ServiceTaskTypes.ServiceTaskTypeFromID(task.ServiceTaskTypeID);
                    properties = new Dictionary<string, object>
                    {
                        { "ServiceTaskID", task.ServiceTaskID },
                        { "ServiceTaskType", taskType }
                    };
                }

                return properties;
            }
        }

        public class ServiceTaskTypeProvider : IPropertyProvider
        {
            public IDictionary<string, object> GetProperties(object value)
            {
                IDictionary<string, object> properties = null;

                // The is test followed by an explicit cast works whether ServiceTaskType is a
                // class or a struct, where an as cast would not compile for a struct.
                if (value is ServiceTaskType)
                {
                    ServiceTaskType type = (ServiceTaskType)value;

                    properties = new Dictionary<string, object>
                    {
                        { "ShortName", type.ShortName },
                        { "TaskTypeID", type.TaskTypeID }
                    };
                }

                return properties;
            }
        }

        public class SendEmailServiceTaskEmailDataProvider : IPropertyProvider
        {
            public IDictionary<string, object> GetProperties(object value)
            {
                IDictionary<string, object> properties = null;

                // Unlike the other providers this converts through ChkArg.CastOrNull with the
                // argument name; when that yields null the method returns null.
                SendEmailServiceTask.EmailData emailData = ChkArg.CastOrNull<SendEmailServiceTask.EmailData>(value, "value");
                if (emailData != null)
                {
                    // Copies the sender, reply and recipient fields of the email as they are,
                    // alongside its type id and culture.
                    properties = new Dictionary<string, object>
                    {
                        { "EmailTypeID", emailData.EmailTypeID },
                        { "Culture", emailData.Culture },
                        { "From", emailData.From },
                        { "ReplyTo", emailData.ReplyTo },
                        { "To", emailData.To },
                        { "Cc", emailData.Cc }
                    };
                }

                return properties;
            }
        }
    }

}
