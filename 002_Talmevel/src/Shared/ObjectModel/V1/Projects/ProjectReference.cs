using System.Linq;
using System.Runtime.Serialization;
using Talmevel.Shared.ObjectModel.V1.Validation;
using Talmevel.Shared.ObjectModel.V1.Volatile;

namespace Talmevel.Shared.ObjectModel.V1.Projects
{
    /// <summary>
    /// A temporal reference to a project.
    /// </summary>
    [TalmevelObject(TalmevelObjectType.ProjectReference)]
    [DataContract(IsReference = true)]
    public class ProjectReference : TimedObjects.RelativelyTimedObject
    {
        /// <summary>
        /// Flag to indicate whether the reference timeline should be compiled or used at face value
        /// </summary>
        [Volatile(PropertyNames.ConsiderReferenceTimeline)]
        public bool ConsiderReferenceTimeline
        {
            // When false, the referenced project contributes its raw session timeline; when true,
            // its own cuts, playback properties and references are applied as well.
            get { return Get<bool>(PropertyNames.ConsiderReferenceTimeline); }
            set { Set(PropertyNames.ConsiderReferenceTimeline, value); }
        }

        /// <summary>
        /// The project that is referencing another project, and creating a new timeline as a result
        /// </summary>
        [Volatile(PropertyNames.Project, RelatedPropertyName = Project.PropertyNames.ProjectReferences)]
        public Project Project
        {
            get { return Get<Project>(PropertyNames.Project); }
            set { Set(PropertyNames.Project, value); }
        }

        /// <summary>
        /// A reference to the reference project associated with this project reference
        /// </summary>
        [Volatile(PropertyNames.Reference)]
        public Project Reference
        {
            get { return Get<Project>(PropertyNames.Reference); }
            set { Set(PropertyNames.Reference, value); }
        }

        /// <summary>
        /// The way the the reference project should be included in the timeline
        /// </summary>
        [Volatile(PropertyNames.ReferenceType)]
        public ProjectReferenceType ReferenceType
        {
            get { return Get<ProjectReferenceType>(PropertyNames.ReferenceType); }
            set { Set(PropertyNames.ReferenceType, value); }
        }

        /// <summary>
        /// Defines behavior for the properties that do not have a backing database field
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            // The reference's length is always the referenced project's computed Duration, so it
            // follows edits to that project and cannot be set directly.
            Properties[TimedObjects.TimedObject.PropertyNames.Duration].SetValue(
                new LazyLoaded.ComputedProperty<System.TimeSpan>(
                    this,
                    () => Reference.Duration,
                    new[] { PropertyNames.Reference }));

            // The default is false: a new reference uses the referenced project's unedited
            // timeline until told otherwise.
            ConsiderReferenceTimeline = false;
        }

        /// <summary>
        /// Validates a ProjectReference for public consumption
        /// </summary>
        /// <param name="validationHelper">A helpful wrapper for validators common tasks</param>
        protected override void Validate(ValidationHelper validationHelper)
        {
            base.Validate(validationHelper);

            validationHelper.IsNotNull(PropertyNames.Project);
            validationHelper.IsNotNull(PropertyNames.Reference);
            validationHelper.IsNotNull(PropertyNames.ReferenceType);

            // Due to the complex nature of properly considering nested reference cuts, only one layer of nesting is allowed
            if (!validationHelper.IsTrue<Project>(
            PropertyNames.Reference, (project) => !project.ProjectReferences.Any()))
            {
                validationHelper.Errors.Add(
                    ValidationErrorType.ReferenceContainsOtherReferences,
                    PropertyNames.Reference);
            }
        }

        /// <summary>
        /// Constants that represent property names that are used to access individual properties of
        /// the underlying property collection
        /// </summary>
        public static class PropertyNames
        {
            /// <summary>
            /// A const to access the 'ConsiderReferenceTimeline' property.
            /// </summary>
            public const string ConsiderReferenceTimeline = "ProjectReference_ConsiderReferenceTimeline";

            /// <summary>
            /// A const to access the 'Project' property.
            /// </summary>
            public const string Project = "ProjectReference_Project";

            /// <summary>
            /// A const to access the 'Reference' property.
            /// </summary>
            public const string Reference = "ProjectReference_Reference";

            /// <summary>
            /// A const to access the 'ReferenceType' property.
            /// </summary>
            public const string ReferenceType = "ProjectReference_ReferenceType";
        }
    }
}
