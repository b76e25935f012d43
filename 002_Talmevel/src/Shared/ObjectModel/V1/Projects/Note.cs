/*
 * Stores a viewer note's text, channel, public flag and owning project as named properties, read
 * and written through the base Get and Set calls using the PropertyNames keys. Validate runs the
 * base checks first and then adds its own.
 */
using System;
using System.Net.Security;
using System.Runtime.Serialization;
using Talmevel.Shared.ObjectModel.V1.TimedObjects;
using Talmevel.Shared.ObjectModel.V1.Volatile;

namespace Talmevel.Shared.ObjectModel.V1.Projects
{
    /// <summary>
    /// Represents a viewer note in a project.
    /// </summary>
    [DataContract(IsReference=true)]
    [TalmevelObject(TalmevelObjectType.Note)]
    public class Note : RelativelyTimedObject
    {
        /// <summary>
        /// Each constant is the key under which one property's value is stored and looked up. The
        /// Volatile attributes, accessors and Validate all use these same strings, so changing one
        /// here changes every use at once.
        /// </summary>
        public static class PropertyNames
        {
            public const string Channel = "Note_Channel";
            public const string IsPublic = "Note_IsPublic";
            public const string NoteText = "Note_NoteText";
            public const string Project = "Note_Project";
        }

        /// <summary>
        /// The name of the sub-channel the note is addressed to.
        /// </summary>
        [Volatile(PropertyNames.Channel)]
        public string Channel
        {
            get { return Get<string>(PropertyNames.Channel); }
            set { Set(PropertyNames.Channel, value); }
        }

        [Volatile(PropertyNames.IsPublic)]
        public bool IsPublic
        {
            get { return Get<bool>(PropertyNames.IsPublic); }
            set { Set(PropertyNames.IsPublic, value); }
        }
        
        [Volatile(PropertyNames.NoteText)]
        public string NoteText
        {
            get { return Get<string>(PropertyNames.NoteText); }
            set { Set(PropertyNames.NoteText, value); }
        }

        /// <summary>
        /// Names Project.PropertyNames.Notes as the related property, tying this reference to the
        /// project's note collection.
        /// </summary>
        [Volatile(PropertyNames.Project, RelatedPropertyName = Project.PropertyNames.Notes)]
        public Project Project
        {
            get { return Get<Project>(PropertyNames.Project); }
            set { Set(PropertyNames.Project, value); }
        }

        /// <summary>
        /// Verifies that the note text has a value and that a project is assigned.
        /// </summary>
        /// <param name="validationHelper"></param>
        protected override void Validate(Validation.ValidationHelper validationHelper)
        {
            // Base checks run first. Only NoteText and Project are checked here, so Channel and
            // IsPublic may stay unset and still pass.
            base.Validate(validationHelper);
            
            validationHelper.String(PropertyNames.NoteText);

            validationHelper.IsNotNull(PropertyNames.Project);
        }
    }
}
