namespace Talmevel.Data.Core.Models
{
	using System;
	using System.Collections.Generic;
	using System.Runtime.Serialization;
	using Talmevel.Shared.Helpers;

	/// <summary>
	/// CommentThread object
	/// </summary>
	[DataContract]
	public class CommentThread : IdCommentThread
	{
		/// <summary>
		/// Gets the number of seconds in the presentation when this comment was created
		/// </summary>
		[DataMember]
		public double AbsoluteSeconds { get; private set; }

		/// <summary>
		/// Gets a value indicating whether the comment is private
		/// </summary>
		[DataMember]
		public bool IsPrivate { get; private set; }

		/// <summary>
		/// Gets the comment's life cycle state
		/// </summary>
		[DataMember]
		public LifeCycleState LifeCycleState { get; private set; }

		/// <summary>
		///  Gets or sets the session relative time
		/// </summary>
		[DataMember]
		public Nullable<double> SessionRelativeTime { get; set; }

		/// <summary>
		/// Gets the visibility updated by
		/// </summary>
		[DataMember]
		public Nullable<Guid> VisibilityUpdatedBy { get; private set; }

		/// <summary>
		/// Gets the visibility updated date
		/// </summary>
		[DataMember]
		public Nullable<DateTime> VisibilityUpdateDate { get; private set; }

		/// <summary>
		/// Gets or sets the top level comment
		/// </summary>
		[DataMember]
		public Comment TopLevelComment { get; set; }

		/// <summary>
		/// Initializes a new instance of the CommentThread class
		/// </summary>
		/// <param name="id">the comment thread's public id</param>
		/// <param name="absoluteSeconds">how many absolute seconds at which the comment was created</param>
		/// <param name="isPrivate">specifies whether this comment is private or not</param>
		/// <param name="lifeCycleState">the comment thread life cycle state</param>
		public CommentThread(Guid id, double absoluteSeconds, bool isPrivate, LifeCycleState lifeCycleState)
			: this(id, absoluteSeconds, isPrivate, lifeCycleState, null, null, null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the CommentThread class
		/// </summary>
		/// <param name="id">the comment thread's public id</param>
		/// <param name="absoluteSeconds">how many absolute seconds at which the comment was created</param>
		/// <param name="isPrivate">specifies whether this comment is private or not</param>
		/// <param name="lifeCycleState">the comment thread life cycle state</param>
		/// <param name="visibilityUpdatedBy">the id of the user that is updating the visibility of this thread</param>
		/// <param name="visibilityUpdateDate">the date at which the visibility was updated</param>
		public CommentThread(Guid id, double absoluteSeconds, bool isPrivate, LifeCycleState lifeCycleState, Guid? visibilityUpdatedBy, DateTime? visibilityUpdateDate)
			: base(id)
		{
			// SessionRelativeTime is not set by this overload and stays null. Use the
			// seven-argument overload to supply it.
			this.AbsoluteSeconds = absoluteSeconds;
			this.IsPrivate = isPrivate;
			this.LifeCycleState = lifeCycleState;
			this.VisibilityUpdatedBy = visibilityUpdatedBy;
			this.VisibilityUpdateDate = visibilityUpdateDate;
		}

		/// <summary>
		/// Initializes a new instance of the CommentThread class
		/// </summary>
		/// <param name="id">the comment thread's public id</param>
		/// <param name="absoluteSeconds">how many absolute seconds at which the comment was created</param>
		/// <param name="isPrivate">specifies whether this comment is private or not</param>
		/// <param name="lifeCycleState">the comment thread life cycle state</param>
		/// <param name="sessionRelativeTime">the session relative time</param>
		/// <param name="visibilityUpdatedBy">the id of the user that is updating the visibility of this thread</param>
		/// <param name="visibilityUpdateDate">the date at which the visibility was updated</param>
		public CommentThread(Guid id, double absoluteSeconds, bool isPrivate, LifeCycleState lifeCycleState, Nullable<double> sessionRelativeTime, Guid? visibilityUpdatedBy, DateTime? visibilityUpdateDate)
			: base(id)
		{
			this.AbsoluteSeconds = absoluteSeconds;
			this.IsPrivate = isPrivate;
			this.LifeCycleState = lifeCycleState;
			this.SessionRelativeTime = sessionRelativeTime;
			this.VisibilityUpdatedBy = visibilityUpdatedBy;
			this.VisibilityUpdateDate = visibilityUpdateDate;
		}

		/// <summary>
		/// Converts comments in this model into events legacy clients can read
		/// </summary>
		/// <returns>A list of comments converted to legacy V3 Events</returns>
		public IEnumerable<Event> ToEvents()
		{
			List<Event> events = new List<Event>();
			// A thread without a top-level comment produces an empty list rather than null.
			if (this.TopLevelComment != null)
			{
				events.Add(this.ToEvent(this.TopLevelComment));
				// This assumes Replies is non-null whenever there is a TopLevelComment. Replies
				// are appended in the order they are enumerated, after the top-level comment.
				foreach (Comment reply in this.TopLevelComment.Replies)
				{
					events.Add(this.ToEvent(reply));
				}
			}

			return events;
		}

		private Event ToEvent(Comment comment)
		{
			// A thread state equal to the enum default is treated as unset, and the comment's own
			// state is used in its place.
			LifeCycleState lifeCycleState = this.LifeCycleState == default(LifeCycleState) ? comment.LifeCycleState : this.LifeCycleState;
			var ext = new Event.EventExtendedProperties
			{
				EventTargetType = Data.EventTargetType.CommentEvent,
				LifeCycleState = lifeCycleState,
				UserId = comment.UserId
			};
			// The moderation fields are set only for private threads. Public threads leave
			// IsModerated and TopLevelCommentUserId at their defaults.
			if (this.IsPrivate)
			{
				ext.IsModerated = this.IsPrivate;
				ext.TopLevelCommentUserId = this.TopLevelComment?.UserId;
			}

			return new Event()
			{
				Time = this.AbsoluteSeconds,
				Data = comment.CommentText,
				PublicID = comment.Id,
				CreationTime = comment.CreateDate.ToSeconds(),
				ExtendedProperties = ext
			};
		}
	}
}
