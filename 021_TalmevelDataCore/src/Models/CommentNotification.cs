namespace Talmevel.Data.Core.Models
{
	using System;
	using System.Collections.Generic;
	using System.Runtime.Serialization;

	/// <summary>
	/// Comment notification object
	/// </summary>
	[DataContract]
	public class CommentNotification
	{
		/// <summary>
		/// Gets the videos with new comments
		/// </summary>
		[DataMember]
		public List<CommentNotificationSessionDetails> VideosWithNewComments { get; private set; }

		/// <summary>
		/// Gets the affiliation Id
		/// </summary>
		[DataMember]
		public int AffiliationId { get; private set; }

		/// <summary>
		/// Gets the notification event type
		/// </summary>
		[DataMember]
		public NotificationEventType NotificationEventType { get; private set; }

		/// <summary>
		/// Gets the notification frequency
		/// </summary>
		[DataMember]
		public NotificationFrequency NotificationFrequency { get; private set; }

		/// <summary>
		/// Gets the user id
		/// </summary>
		[DataMember]
		public Guid UserId { get; private set; }

		/// <summary>
		/// Gets the user email
		/// </summary>
		[DataMember]
		public string UserEmail { get; private set; }

		/// <summary>
		/// Gets the user first name
		/// </summary>
		[DataMember]
		public string UserFirstName { get; private set; }

		/// <summary>
		/// Gets the user last name
		/// </summary>
		[DataMember]
		public string UserLastName { get; private set; }

		/// <summary>
		/// Gets or sets the new comment thread count
		/// </summary>
		[DataMember]
		public int NewCommentThreadCount { get; set; }

		/// <summary>
		/// Gets or sets the new reply count
		/// </summary>
		[DataMember]
		public int NewReplyCount { get; set; }

		/// <summary>
		/// Gets or sets the new reply count
		/// </summary>
		[DataMember]
		public int NewRepliesToOlderThreadsCount { get; set; }

		/// <summary>
		/// Intializes a new instance of the CommentNotification class
		/// </summary>
		/// <param name="affiliationId">The Talmevel Customer ID of this object</param>
		/// <param name="notificationEventType">Type of notification event</param>
		/// <param name="notificationFrequency">Frequency of notification sent</param>
		/// <param name="userId">UserId of the user the notification is sent to</param>
		/// <param name="userEmail">Email of the user the notification is sent to</param>
		/// <param name="userFirstName">First name of the user the notification is sent to</param>
		/// <param name="userLastName">Last name of the user the notification is sent to</param>
		public CommentNotification(int affiliationId, NotificationEventType notificationEventType, NotificationFrequency notificationFrequency, Guid userId, string userEmail, string userFirstName, string userLastName)
		{
			// The three count properties are left at zero. Callers are expected to add to them
			// while they fill the digest.
			this.AffiliationId = affiliationId;
			this.NotificationEventType = notificationEventType;
			this.NotificationFrequency = notificationFrequency;
			this.UserId = userId;
			this.UserEmail = userEmail;
			this.UserFirstName = userFirstName;
			this.UserLastName = userLastName;
			// The list starts empty rather than null, so callers can call Add at once. A
			// notification with no videos is still valid and has zero counts.
			this.VideosWithNewComments = new List<CommentNotificationSessionDetails>();
		}
	}
}
