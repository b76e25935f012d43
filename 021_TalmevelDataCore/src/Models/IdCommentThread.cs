namespace Talmevel.Data.Core.Models
{
	using System;
	using System.Runtime.Serialization;

	/// <summary>
	/// Light weight class to be used for marking CommentThreads as read
	/// </summary>
	[DataContract]
	public class IdCommentThread : ICommentThread
	{
		/// <summary>
		/// Gets the CommentThread's public id
		/// </summary>
		[DataMember]
		public Guid Id { get; private set; }

		/// <summary>
		/// Initializes a new instance of the IdCommentThread class
		/// </summary>
		/// <param name="id">publicId of CommentThread</param>
		public IdCommentThread(Guid id)
		{
			// This id is the only state the class has, so a marked-as-read request carries nothing
			// but the thread id.
			this.Id = id;
		}
	}
}
