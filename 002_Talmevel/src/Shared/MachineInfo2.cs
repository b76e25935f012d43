using System;
using System.Runtime.Serialization;

namespace Talmevel.Shared
{
    /// <summary>
    /// A descriptor for a recorder machine, which includes
    /// machine information as well as the logged in user.
    /// </summary>
    [DataContract]
    public class MachineInfo2 : MachineInfo
    {
        [DataMember()]
        public DateTime MachineCheckinDate = new DateTime();

        public MachineInfo2(MachineInfo info)
        {
            this.Id = info.Id;
            this.IP = info.IP;
            this.LoginDate = info.LoginDate;
            this.Name = info.Name;
            this.User = info.User;
        }

        public static MachineInfo2 Convert(MachineInfo info)
        {
            // An instance that is already a MachineInfo2 is returned as is, not copied.
            MachineInfo2 machine = info as MachineInfo2;
            if (machine == null)
            {
                machine = new MachineInfo2(info);
                // An older description carries no check-in time, so the login time stands in for
                // it.
                machine.MachineCheckinDate = machine.LoginDate;
            }
            return machine;
        }
    }
}
