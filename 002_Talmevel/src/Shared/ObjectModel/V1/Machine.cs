using Talmevel.Shared.ObjectModel.V1.Sessions;
using Talmevel.Shared.ObjectModel.V1.Validation;
using Talmevel.Shared.ObjectModel.V1.Volatile;
using System;
using System.Net;
using System.Runtime.Serialization;

namespace Talmevel.Shared.ObjectModel.V1
{
    /// <summary>
    /// Represents a single machine in an installation.
    /// </summary>
    [DataContract(IsReference=true)]
    [TalmevelObject(TalmevelObjectType.Machine)]
    public class Machine : TalmevelObject
    {
        /// <summary>
        /// Keys are prefixed with "Machine_" so they stay unique in the shared property store.
        /// </summary>
        public static class PropertyNames
        {
             public const string Address = "Machine_Address";
             public const string LastLoginTime = "Machine_LastLoginTime";
             public const string Installation = "Machine_Installation";
             public const string Name = "Machine_Name";
        }

        /// <summary>
        /// The 4-tuple IPv4 address of the machine, e.g. 127.0.0.1.
        /// </summary>
        [Volatile(PropertyNames.Address)]
        public IPAddress Address
        {
            get { return Get<IPAddress>(PropertyNames.Address); }
            set { Set(PropertyNames.Address, value); }
        }

        /// <summary>
        /// The last time any user with a security role attached to this machine logged in.
        /// </summary>
        [Volatile(PropertyNames.LastLoginTime)]
        public DateTime LastLoginTime
        {
            get { return Get<DateTime>(PropertyNames.LastLoginTime); }
            set { Set(PropertyNames.LastLoginTime, value); }
        }

        /// <summary>
        /// The installation that contains this machine.
        /// </summary>
        [Volatile(PropertyNames.Installation)]
        public Installation Installation
        {
            get { return Get<Installation>(PropertyNames.Installation); }
            set { Set(PropertyNames.Installation, value); }
        }

        /// <summary>
        /// The name of the machine.
        /// </summary>
        [Volatile(PropertyNames.Name)]
        public string Name
        {
            get { return Get<string>(PropertyNames.Name); }
            set { Set(PropertyNames.Name, value); }
        }

        /// <summary>
        /// Verifies that the Address and Installation are assigned, that the LastLoginTime is a valid date and that the Name is non-empty.
        /// </summary>
        /// <param name="validationHelper"></param>
        protected override void Validate(ValidationHelper validationHelper)
        {
            base.Validate(validationHelper);

            // Address and Installation are required, LastLoginTime must pass the date check, and
            // Name must be non-empty.
            validationHelper.IsNotNull(PropertyNames.Address);
            validationHelper.IsNotNull(PropertyNames.Installation);
            validationHelper.Date(PropertyNames.LastLoginTime);
            validationHelper.String(PropertyNames.Name);
        }
    }
}
