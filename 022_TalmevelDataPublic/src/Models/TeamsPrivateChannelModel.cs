using Talmevel.Data.Public.Attributes;
using System;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Contains information about Private Channels in Teams. This is just returned and not used for any
    /// update operations
    /// </summary>
    public class TeamsPrivateChannelModel : ModelBase<Guid>
    {
        /// <summary>
        /// Evaluates to "TeamsPrivateChannelModel". Like the group model, the constructor does not
        /// forward it to the base.
        /// </summary>
        public static readonly string ClassName = typeof(TeamsPrivateChannelModel).Name;

        /// <summary>
        /// ParentGroupId is a Guid, while the Teams ChannelId and GroupId are strings. Keep the two
        /// kinds of id apart.
        /// </summary>
        public TeamsPrivateChannelModel() {}
        /// <summary>
        /// Unique identifier assigned by Microsoft Teams
        /// </summary>

        public string ChannelId { get; set; }
        /// <summary>
        /// Name of the private channel
        /// </summary>
        public string ChannelName { get; set; }
        /// <summary>
        /// Optional description that was set on the private channel at creation
        /// </summary>
        public string ChannelDescription { get; set; }
        /// <summary>
        /// The global id of the group associated with the private channel
        /// </summary>
        public Guid ParentGroupId { get; set; }

        #region Type Helpers

        /// <summary>
        /// Case-insensitive comparison against "TeamsPrivateChannelModel". A null argument returns
        /// false.
        /// </summary>
        public static bool IsTypeName(string typeName)
        {
            return string.Equals(typeName, ClassName, StringComparison.InvariantCultureIgnoreCase);
        }
        /// <summary>
        /// A null model throws before any comparison.
        /// </summary>
        public static bool IsType(ModelBase model)
        {
            return IsTypeName(model.TypeName);
        }
        #endregion
    }
}
