namespace Talmevel.Data.Core.Models
{
	using System;
	using System.Runtime.Serialization;
	using Talmevel.Log.Application;
	using Talmevel.Shared.Helpers;

	/// <summary>
	/// Comment model with only properties needed for creation
	/// </summary>
	[DataContract]
	public class NewComment : Comment
	{
		/// <summary>
		/// Gets a value indicating whether the comment is private
		/// </summary>
		[DataMember]
		public bool IsPrivate { get; private set; }

		/// <summary>
		/// Initializes a new instance of the NewComment class
		/// </summary>
		/// <param name="id">publicId of Comment object</param>
		/// <param name="commentThreadId">publicId of parent CommentThread object</param>
		/// <param name="commentText">Comment text</param>
		/// <param name="createDate">Create date</param>
		/// <param name="createdByModerator">Created by moderator</param>
		/// <param name="createdDuringWebcast">Created during webcast</param>
		/// <param name="isPrivate">Is private</param>
		/// <param name="lifeCycleState">Life cycle state</param>
		/// <param name="userId">publicId of Comment owner</param>
		/// <param name="userName">userKey of Comment owner</param>
		/// <param name="userFirstName">First name of Comment owner</param>
		/// <param name="userLastName">Last name of Comment owner</param>
		/// <param name="commentOrigin">string CommentOrigin</param>
		public NewComment(Guid id,
			Guid commentThreadId,
			string commentText,
			DateTime createDate,
			bool createdByModerator,
			bool createdDuringWebcast,
			bool isPrivate,
			LifeCycleState lifeCycleState,
			Guid? userId,
			string userName,
			string userFirstName,
			string userLastName,
			CommentOrigin? commentOrigin)
			: base(id: id,
					commentThreadId: commentThreadId,
					commentText: commentText,
					createDate: createDate,
					createdByModerator: createdByModerator,
					createdDuringWebcast: createdDuringWebcast,
					lifeCycleState: lifeCycleState,
					userId: userId,
					userName: userName,
					userFirstName: userFirstName,
					userLastName: userLastName,
					commentOrigin: commentOrigin)
		{
			// IsPrivate lives only on this subclass because the base Comment constructor takes no
			// privacy flag, so it must be set here after the base call. Every other field is
			// passed through to Comment unchanged, and a null userId or commentOrigin is forwarded
			// as null.
			this.IsPrivate = isPrivate;
		}
	}
}
