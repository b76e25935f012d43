namespace Talmevel.Data.Core.Models
{
	using System;
	using System.Collections.Generic;
	using System.Runtime.Serialization;

	/// <summary>
	/// Comment notification session details object
	/// </summary>
	public class CommentNotificationSessionDetails
	{
		/// <summary>
		/// Gets the delivery id
		/// </summary>
		[DataMember]
		public Guid DeliveryId { get; private set; }

		/// <summary>
		/// Gets the session id
		/// </summary>
		[DataMember]
		public Guid SessionId { get; private set; }

		/// <summary>
		/// Gets the session name
		/// </summary>
		[DataMember]
		public string SessionName { get; private set; }

		/// <summary>
		/// Gets the session start time
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public double? SessionStartTime { get; private set; }

		/// <summary>
		/// Gets the session group id
		/// </summary>
		[DataMember]
		public Guid SessionGroupId { get; private set; }

		/// <summary>
		/// Gets the session group delivery name
		/// </summary>
		[DataMember]
		public string SessionGroupName { get; private set; }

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
		/// Gets the comment threads
		/// </summary>
		[DataMember]
		public List<CommentThreadWithCommentCount> CommentThreads { get; private set; }

		/// <summary>
		/// Initializes a new instance of the CommentNotificationSessionDetails class
		/// </summary>
		/// <param name="deliveryId">public id of session delivery</param>
		/// <param name="sessionId">public id of session</param>
		/// <param name="sessionName">name of session</param>
		/// <param name="sessionGroupId">public id of session group</param>
		/// <param name="sessionGroupName">name of session group</param>
		/// <param name="sessionStartTime">relative time at which the session starts</param>
		public CommentNotificationSessionDetails(Guid deliveryId, Guid sessionId, string sessionName, Guid sessionGroupId, string sessionGroupName, double? sessionStartTime)
		{
			// The counts start at zero and are filled in by the caller.
			this.DeliveryId = deliveryId;
			this.SessionId = sessionId;
			this.SessionName = sessionName;
			this.SessionGroupId = sessionGroupId;
			this.SessionGroupName = sessionGroupName;
			this.SessionStartTime = sessionStartTime;
			// The thread list starts empty rather than null, so callers can add threads straight
			// away.
			this.CommentThreads = new List<CommentThreadWithCommentCount>();
		}

		/// <summary>
		/// Equals function
		/// </summary>
		/// <param name="obj">Other object</param>
		/// <returns>Whether or not these are equal</returns>
		public override bool Equals(Object obj)
		{
			// Equality uses SessionId alone. Two details objects for the same session are equal
			// even when their delivery, names or counts differ, so a HashSet or Distinct keeps
			// only one of them per session.
			CommentNotificationSessionDetails otherDetails = obj as CommentNotificationSessionDetails;

			return otherDetails != null && this.SessionId == otherDetails.SessionId;
		}

		/// <summary>
		/// Hash code function
		/// </summary>
		/// <returns>Hash code</returns>
		public override int GetHashCode()
		{
			// The hash code must use the same single key as Equals. Changing one without the other
			// breaks lookups in hash sets and dictionaries.
			return this.SessionId.GetHashCode();
		}
	}
}
