using Talmevel.Data.Public.Attributes;
using System;
using System.Collections.Generic;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Container for a collection of sessions
    /// </summary>
    [PagingSettings(DefaultPageSize = 50, MaxPageSize = 1000)]
    public class SessionList : UpdateModel
    {
        /// <summary>
        /// Taken from typeof(Session), so this is "Session", not "SessionList". IsTypeName
        /// therefore matches session type names.
        /// </summary>
        public static readonly string ClassName = typeof(Session).Name;

        /// <summary>
        /// The base receives Session.ClassName, so a list reports the same TypeName as a single
        /// session.
        /// </summary>
        public SessionList() : base(Session.ClassName)
        {
        }

        /// <summary>
        /// Sessions found in list
        /// </summary>
        [PagingSettings(DefaultPageSize = 50, MaxPageSize = 500)]
        public IEnumerable<Session> Items { get; set; }

        /// <summary>
        /// Helpers for the webservice to determine computed properties to return in a particular call
        /// </summary>
        public SessionListSpecialType SpecialType { get; set; }

        #region Type Helpers
        /// <summary>
        /// Compares against "Session", so it returns true for any "Session"-typed name in any
        /// casing.
        /// </summary>
        public static bool IsTypeName(string typeName)
        {
            return string.Equals(typeName, ClassName, StringComparison.InvariantCultureIgnoreCase);
        }
        /// <summary>
        /// A null model throws. A SessionList instance passes, because its TypeName is "Session".
        /// </summary>
        public static bool IsType(ModelBase model)
        {
            return IsTypeName(model.TypeName);
        }
        #endregion

        /// <remarks>
        /// SessionListIncludeProperties.X is same as Property names on SessionList
        /// </remarks>
        public class IncludeProperties
        {
            /// <summary>
            ///  Includes Items property which contains list of sessions.
            /// </summary>
            public const string Items = "Items";

            /// <summary>
            /// Includes BuiltInGroupAccess property that has the level of access the System group has.
            /// </summary>
            public const string BuiltInGroupAccess = "Items.BuiltInGroupAccess";

            /// <summary>
            /// Returns Items if the user has view access
            /// </summary>
            public const string ViewableItemsOnly = "ViewableItemsOnly";

            /// <summary>
            /// Returns Items if the user has view access. Also sets the embed flag. 
            /// </summary>
            public const string EmbedViewableItemsOnly = "EmbedViewableItemsOnly";
        }
    }
}
