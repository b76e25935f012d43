using System;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Container for a sharing connection between users
    /// </summary>
    public class SharingConnection : ModelBase<Guid>
    {
        /// <summary>
        /// Evaluates to "SharingConnection". No constructor here passes it to the base, so IsType
        /// relies on TypeName being set elsewhere.
        /// </summary>
        public static readonly string ClassName = typeof(SharingConnection).Name;

        /// <summary>
        /// The user who is listed as the recipient in the connection
        /// </summary>
        public string Recipient { get; set; }

        /// <summary>
        /// The user who is listed as the sender in the connection
        /// </summary>
        public string Sender { get; set; }

        /// <summary>
        /// The state of the connection
        /// </summary>
        public SharingConnectionType State { get; set; }

        #region Type Helpers
        /// <summary>
        /// Case-insensitive match on "SharingConnection". A null typeName returns false.
        /// </summary>
        public static bool IsTypeName(string typeName)
        {
            return string.Equals(typeName, ClassName, StringComparison.InvariantCultureIgnoreCase);
        }
        /// <summary>
        /// Throws if model is null.
        /// </summary>
        public static bool IsType(ModelBase model)
        {
            return IsTypeName(model.TypeName);
        }
        #endregion
    }
}
