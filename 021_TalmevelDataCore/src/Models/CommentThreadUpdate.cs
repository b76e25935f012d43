namespace Talmevel.Data.Core.Models
{
	using System;
	using System.Runtime.Serialization;

	/// <summary>
	/// Light weight class to be used for updating the privacy of CommentThreads
	/// </summary>
	public class CommentThreadUpdate : IdCommentThread
	{
		/// <summary>
		/// Gets a value indicating whether the comment thread is private
		/// </summary>
		[DataMember]
		public bool IsPrivate { get; private set; }

		/// <summary>
		/// Gets the CommentThread's session's public id
		/// </summary>
		[DataMember]
		public Guid SessionId { get; private set; }

		/// <summary>
		/// Initializes a new instance of the CommentThreadUpdate class
		/// </summary>
		/// <param name="id">publicId of CommentThread</param>
		/// <param name="sessionId">Session public id</param>
		/// <param name="isPrivate">A value indicating whether the comment thread is private</param>
		public CommentThreadUpdate(Guid id, Guid sessionId, bool isPrivate)
			: base(id)
		{
			// The session id travels with the thread id, so the privacy update can be carried out
			// for the right session.
			this.SessionId = sessionId;
			this.IsPrivate = isPrivate;
		}
	}
}
