/*
 * A Guid-keyed user model with identity, provider and signup fields, marked with paging settings
 * of 50 items by default and 1000 at most.
 */
using Talmevel.Data.Public.Attributes;
using System;

namespace Talmevel.Data.Public.Models
{
    [PagingSettings(DefaultPageSize = 50, MaxPageSize = 1000)]
    public class User : ModelBase<Guid>
    {
        /// <summary>
        /// Read once from the type, so it is "User"; the constructor passes it to the base.
        /// </summary>
        public static readonly string ClassName = typeof(User).Name;

        #region Properties

        public string Key { get; set; }
        public string Email { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string InitialPassword { get; set; }
        public string FFTTargetURL { get; set; }
        public string SignupTokenId { get; set; }
        public string ProviderName { get; set; }
        public string ProviderAuthToken { get; set; }

        #endregion

        #region Constructors, Destructors

        public User() : base(ClassName)
        {
        }

        #endregion

        #region Methods

        public static bool IsType(ModelBase model)
        {
            // The match ignores case, so a model tagged "user" counts. A null model throws when
            // TypeName is read.
            return string.Equals(model.TypeName, ClassName, StringComparison.InvariantCultureIgnoreCase);
        }

        #endregion
    }
}
