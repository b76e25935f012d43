using System;
using Talmevel.Shared.ObjectModel.V1.Storage;
using System.Runtime.Serialization;

using Talmevel.Shared.ObjectModel.V1.LazyLoaded;
using Talmevel.Shared.ObjectModel.V1.TimedObjects;
using Talmevel.Shared.ObjectModel.V1.Validation;
using Talmevel.Shared.ObjectModel.V1.Volatile;

namespace Talmevel.Shared.ObjectModel.V1.Projects
{
    /// <summary>
    /// Commenting on a Project object.
    /// </summary>
    [DataContract(IsReference = true)] //Required so DataMembers in superclasses can be deserialized.  Data members of superclasses must be DataContracts in their own right.
    [TalmevelObject(TalmevelObjectType.Comment)]
    public class Comment : RelativelyTimedObject
    {
        /// <summary>
        /// Text of the comment.
        /// [Volatile]
        /// </summary>
        [Volatile(PropertyNames.CommentText)]
        public string CommentText
        {
            // The setter goes through Set with the same key, so the value is tracked as a volatile
            // property.
            get { return Get<string>(PropertyNames.CommentText); }
            set { Set(PropertyNames.CommentText, value); }
        }

        /// <summary>
        /// Project that this comment is attached to.
        /// </summary>
        [Volatile(PropertyNames.Project, RelatedPropertyName = "Project_Comments")]
        public Project Project
        {
            // RelatedPropertyName ties this reference to the project's comment collection; the two
            // names must stay in step.
            get { return Get<Project>(PropertyNames.Project); }
            set { Set(PropertyNames.Project, value); }
        }

        /// <summary>
        /// Validates this object's internal state.
        /// </summary>
        /// <param name="validationHelper"/>
        protected override void Validate(ValidationHelper validationHelper)
        {
            // Base checks run first, so their errors appear before the comment-specific ones.
            base.Validate(validationHelper);

            // Empty or whitespace text and a missing project are each recorded as NotSet.
            validationHelper.String(PropertyNames.CommentText);
            validationHelper.IsNotNull(PropertyNames.Project);
        }

        /// <summary>
        /// Property name constants.
        /// </summary>
        public static class PropertyNames
        {
            /// <summary>
            /// Text of the comment.
            /// [Volatile]
            /// </summary>
            public const string CommentText = "Comment_CommentText";

            /// <summary>
            /// Project that this comment is attached to.
            /// </summary>
            public const string Project = "Comment_Project";
        }
    }
}
