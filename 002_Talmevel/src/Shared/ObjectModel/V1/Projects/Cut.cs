using Talmevel.Shared.ObjectModel.V1.TimedObjects;
using Talmevel.Shared.ObjectModel.V1.Validation;
using Talmevel.Shared.ObjectModel.V1.Volatile;
using System;
using System.Linq;
using System.Runtime.Serialization;

namespace Talmevel.Shared.ObjectModel.V1.Projects
{
    /// <summary>
    /// Indicates to the player that a clip is to be cut out during playback.
    /// </summary>
    [DataContract(IsReference = true)]
    [TalmevelObject(TalmevelObjectType.Cut)]
    public class Cut : RelativelyTimedObject
    {
        public static class PropertyNames
        {
            public const string CreatorInformation = "Cut_CreatorInformation";
            public const string Project = "Cut_Project";
            public const string Target = "Cut_Target";
        }

        /// <summary>
        /// Who made the cut and when; a cut taken from a session pause carries the pause's.
        /// </summary>
        [Volatile(PropertyNames.CreatorInformation)]
        public CreatorInformation CreatorInformation
        {
            get { return Get<CreatorInformation>(PropertyNames.CreatorInformation); }
            set { Set(PropertyNames.CreatorInformation, value); }
        }

        /// <summary>
        /// Only these object types may be cut out. Any other target adds InvalidCutTarget during
        /// validation.
        /// </summary>
        static readonly TalmevelObjectType[] SupportedCutTypes =
        {
            TalmevelObjectType.MediaStream,
            TalmevelObjectType.PresentationStream,
            TalmevelObjectType.ProjectReference,
            TalmevelObjectType.Session,
        };

        /// <summary>
        /// Linked to Project.Cuts, so the project's Cuts collection is kept paired with this
        /// property.
        /// </summary>
        [Volatile(PropertyNames.Project, RelatedPropertyName = Project.PropertyNames.Cuts)]
        public Project Project
        {
            get { return Get<Project>(PropertyNames.Project); }
            set { Set(PropertyNames.Project, value); }
        }

        /// <summary>
        /// The Object that specifies what to cut out during playback.
        /// </summary>
        [Volatile(PropertyNames.Target)]
        public TimedObject Target
        {
            // Target has no related property, so no back-reference from the target to the cut is
            // maintained.
            get { return Get<TimedObject>(PropertyNames.Target); }
            set { Set(PropertyNames.Target, value); }
        }

        protected override void Validate(ValidationHelper validationHelper)
        {
            base.Validate(validationHelper);

            validationHelper.IsNotNull(PropertyNames.Target);
            validationHelper.IsNotNull(PropertyNames.Project);
            // The cut's start offset relative to its target must be positive.
            validationHelper.TimespanIsPositive(RelativelyTimedObject.PropertyNames.RelativeStart);
            if (!validationHelper.IsTrue<TimedObject>(PropertyNames.Target, (TimedObject target) => target == null || SupportedCutTypes.Contains(target.ObjectType)))
            {
                validationHelper.Errors.Add(ValidationErrorType.InvalidCutTarget, PropertyNames.Target);
            }
            // A null Target is skipped here because it is reported as an error above. The
            // duration is checked against the target's duration. A 30-second target allows at
            // most a 30-second cut.
            if (!validationHelper.IsTrue<TimeSpan>(TimedObject.PropertyNames.Duration, (TimeSpan duration) => Target == null || duration <= Target.Duration))
            {
                validationHelper.Errors.Add(ValidationErrorType.OutOfRange, TimedObject.PropertyNames.Duration);
            }
        }
    }
}
