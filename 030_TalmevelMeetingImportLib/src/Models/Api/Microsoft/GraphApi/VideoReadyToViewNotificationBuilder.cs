/*
 * Turns session and recipient properties into a SendActivityNotificationRequest for a video that
 * is ready to view. Callers set the properties first and then call BuildNotificationRequest, which
 * reads them as they stand. The topic links to a Teams deep link built from the manifest app id, a
 * fixed entity id and DeliveryId. SessionTitle fills the videoName template parameter and
 * SessionDescription the preview text, with null turned into an empty string.
 */
using System;
using System.Collections.Generic;

namespace Talmevel.MeetingImport.Lib.Models.Api.Microsoft.GraphApi
{
    public class VideoReadyToViewNotificationBuilder
    {
        private static readonly string homeTabEntityId = "b701157a-dd26-4031-b6fa-a06fd130459a";

        public string SessionTitle { get; set; }
        public string SessionDescription { get; set; }
        public Guid TeamsRecipientUserId { get; set; }
        public string SessionEmbedUri { get; set; }
        public string SessionViewUri { get; set; }
        public Guid DeliveryId { get; set; }
        public string TeamsBotId { get; set; }
        public string TeamsManifestAppId { get; set; }

        public SendActivityNotificationRequest BuildNotificationRequest()
        {
            // The entity segment is the fixed homeTabEntityId, and the percent-encoded context
            // query carries DeliveryId as subEntityId; a null TeamsManifestAppId becomes an empty
            // path segment.
            var deepLink = string.Format("https://teams.microsoft.com/l/entity/{0}/{1}?context=%7B%22subEntityId%22%3A%20%22{2}%22%7D", TeamsManifestAppId, homeTabEntityId, DeliveryId.ToString());
            var templateParameters = new List<SendActivityNotificationRequest.NotificationTemplateParameter>();
            templateParameters.Add(new SendActivityNotificationRequest.NotificationTemplateParameter
            {
                name = "videoName",
                value = SessionTitle
            });

            var message = new SendActivityNotificationRequest
            {
                topic = new SendActivityNotificationRequest.NotificationTopic
                {
                    source = "text",
                    value = "video ready to view",
                    webUrl = deepLink
                },
                activityType = "readyToView",
                recipient = new SendActivityNotificationRequest.NotificationRecipient
                {
                    dataType = "microsoft.graph.aadUserNotificationRecipient",
                    userId = TeamsRecipientUserId.ToString()
                },
                previewText = new SendActivityNotificationRequest.NotificationPreviewText
                {
                    content = SessionDescription ?? string.Empty
                },
                templateParameters = templateParameters
            };
            return message;
        }
    }
}
