namespace Talmevel.Data.Core.Models
{
	using System;
	using System.Runtime.Serialization;

	/// <summary>
	/// A simple comment state object
	/// </summary>
	[DataContract]
	public class SimpleComment : IdCommentWithSessionId
	{
		/// <summary>
		/// Gets the absolute seconds in the presentation at which the comment was created
		/// </summary>
		[DataMember]
		public double AbsoluteSeconds { get; private set; }

		/// <summary>
		/// Gets the comment text
		/// </summary>
		[DataMember]
		public string CommentText { get; private set; }

		/// <summary>
		/// Gets a value indicating whether the comment was created during a webcast
		/// </summary>
		[DataMember]
		public bool CreatedDuringWebcast { get; private set; }

		/// <summary>
		/// Gets the creation date
		/// </summary>
		[DataMember]
		public DateTime CreateDate { get; private set; }

		/// <summary>
		/// Gets the creator's user name
		/// </summary>
		[DataMember]
		public string UserName { get; private set; }

		/// <summary>
		/// Gets the creator's display name
		/// </summary>
		[DataMember]
		public string UserDisplayName { get; private set; }

		/// <summary>
		/// Initializes a new instance of the SimpleComment class
		/// </summary>
		/// <param name="id">the comment's public id</param>
		/// <param name="sessionId">the session's public id</param>
		/// <param name="commentText">the comment text</param>
		/// <param name="createdDuringWebcast">whether the comment was created during a webcast</param>
		/// <param name="absoluteSeconds">the amount of time that has passed since the video/webcast started playing when this comment was created</param>
		/// <param name="createDate">the time at which this comment was created</param>
		/// <param name="userName">the name of the person who created the comment</param>
		/// <param name="userDisplayName">the display name of the person who created the comment</param>
		public SimpleComment(Guid id, Guid sessionId, string commentText, bool createdDuringWebcast, double absoluteSeconds, DateTime createDate, string userName, string userDisplayName)
			: base(id, sessionId)
		{
			// This is a flattened read-only view. UserName and UserDisplayName are stored as
			// given, and nothing here checks that they are non-null or that they match each other.
			this.CommentText = commentText;
			this.CreatedDuringWebcast = createdDuringWebcast;
			// AbsoluteSeconds counts from the start of playback when the comment was made. It is
			// not the session-relative time used elsewhere.
			this.AbsoluteSeconds = absoluteSeconds;
			// CreateDate is stored without the future-date clamping that TopLevelCommentCreateData
			// applies, so it keeps whatever value the caller passed.
			this.CreateDate = createDate;
			this.UserName = userName;
			this.UserDisplayName = userDisplayName;
		}
	}
}
