namespace Talmevel.Data.Core.Models
{
	using System;
	using System.Runtime.Serialization;

	/// <summary>
	/// CommentThread object with comment count and top level comment id
	/// </summary>
	[DataContract]
	public class CommentThreadWithCommentCount : CommentThread
	{
		/// <summary>
		/// Gets the count of all replies
		/// </summary>
		[DataMember]
		public int CommentCount { get; private set; }

		/// <summary>
		/// Gets or sets the count of new replies
		/// </summary>
		[DataMember]
		public int NewReplyCount { get; set; }

		/// <summary>
		/// Gets or sets the count of old replies
		/// </summary>
		[DataMember]
		public int OlderReplyCount { get; set; }

		/// <summary>
		/// Gets the top level comment id
		/// </summary>
		[DataMember]
		public Guid TopLevelCommentId { get; private set; }

		/// <summary>
		/// Gets or sets a value indicating whether top-level comment is new
		/// </summary>
		[DataMember]
		public bool TopLevelCommentIsNew { get; set; }

		/// <summary>
		/// Initializes a new instance of the CommentThreadWithCommentCount class
		/// </summary>
		/// <param name="id">the comment thread's public id</param>
		/// <param name="absoluteSeconds">how many absolute seconds at which the comment was created</param>
		/// <param name="isPrivate">specifies whether this comment is private or not</param>
		/// <param name="lifeCycleState">the comment thread life cycle state</param>
		/// <param name="visibilityUpdatedBy">the id of the user that is updating the visibility of this thread</param>
		/// <param name="visibilityUpdateDate">the date at which the visibility was updated</param>
		/// <param name="commentCount">the count of comments on this thread</param>
		/// <param name="topLevelCommentId">the public id of the top level comment in this thread</param>
		public CommentThreadWithCommentCount(Guid id,
			double absoluteSeconds,
			bool isPrivate,
			LifeCycleState lifeCycleState,
			Guid? visibilityUpdatedBy,
			DateTime? visibilityUpdateDate,
			int commentCount,
			Guid topLevelCommentId)
			: base(id, absoluteSeconds, isPrivate, lifeCycleState, visibilityUpdatedBy, visibilityUpdateDate)
		{
			// CommentCount is fixed at construction. NewReplyCount, OlderReplyCount and
			// TopLevelCommentIsNew are set later by callers.
			this.CommentCount = commentCount;
			// This id is kept separately because TopLevelComment itself may not be loaded on this
			// lightweight thread, so the id can be present without it.
			this.TopLevelCommentId = topLevelCommentId;
		}
	}
}
