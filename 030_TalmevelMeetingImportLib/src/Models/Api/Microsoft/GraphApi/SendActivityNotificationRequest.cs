/*
 * Request body for a Graph activity notification, with the lowercase property names used as the
 * JSON keys. The nested classes hold the topic, the preview text, the recipient and the template
 * parameters, and VideoReadyToViewNotificationBuilder fills each of them. The recipient's dataType
 * is written under the @odata.type key through its JsonProperty attribute.
 */
using System.Collections.Generic;

namespace Talmevel.MeetingImport.Lib.Models.Api.Microsoft.GraphApi
{
    public class SendActivityNotificationRequest
    {
        public NotificationTopic topic { get; set; }
        public string activityType { get; set; }
        public NotificationPreviewText previewText { get; set; }
        public NotificationRecipient recipient { get; set; }
        public List<NotificationTemplateParameter> templateParameters { get; set; }

        public class NotificationTopic
        {
            public string source { get; set; }
            public string value { get; set; }
            public string webUrl { get; set; }
        }

        public class NotificationPreviewText
        {
            public string content { get; set; }
        }

        public class NotificationRecipient
        {
            [Newtonsoft.Json.JsonProperty(PropertyName = "@odata.type")]
            public string dataType { get; set; }

            public string userId { get; set; }
        }

        public class NotificationTemplateParameter
        {
            public string name { get; set; }
            public string value { get; set; }
        }
    }
}
