namespace Talmevel.Data.Core.Models
{
	using System;
	using System.Runtime.Serialization;

	/// <summary>
	/// Data required to update a comment
	/// </summary>
	[DataContract]
	public class CommentUpdateData : IdCommentWithSessionId
	{
		/// <summary>
		/// Gets the comment text
		/// </summary>
		[DataMember]
		public string CommentText { get; private set; }

		/// <summary>
		/// Initializes a new instance of the CommentUpdateData class
		/// </summary>
		/// <param name="id">the comment's public id</param>
		/// <param name="sessionId">the session's public id</param>
		/// <param name="commentText">the new comment text</param>
		public CommentUpdateData(Guid id, Guid sessionId, string commentText)
			: base(id, sessionId)
		{
			// Only the text can change here. The comment and session ids come from the base class
			// and are fixed at construction.
			this.CommentText = commentText;
		}
	}
}
