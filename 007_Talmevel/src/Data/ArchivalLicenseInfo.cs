// WCFlib/Models/ArchivalLicenseInfo.cs
using System;
using System.Runtime.Serialization;

using Talmevel.Data.Core.Models;

namespace Talmevel.Data
{
    /// <summary>
    /// Class which represents what is persisted in the connect package for a License
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Talmevel.Data.DB", Name = "LicenseInfo")]
    public class ArchivalLicenseInfo
    {
        /// <summary>
        /// Gets and sets the MachineId
        /// </summary>
        [DataMember]
        public string MachineId { get; set; }

        /// <summary>
        /// Gets and sets the LicenseType
        /// </summary>
        [DataMember]
        public MachineLicenseType LicenseType { get; set; }

        /// <summary>
        /// Gets and sets the License Status
        /// </summary>
        [DataMember]
        public MachineLicenseStatus LicenseStatus { get; set; }

        /// <summary>
        /// Gets and sets the Last Checkin Time for the License
        /// </summary>
        [DataMember]
        public DateTime MachineCheckin { get; set; }

        /// <summary>
        /// Initializes a new instance of the ArchivalLicenseInfo class.
        /// Required for deserialization.
        /// </summary>
        public ArchivalLicenseInfo()
        {
        }


        /// <summary>
        /// Initializes a new instance of the ArchivalLicenseInfo class, 
        /// initializing its data members to provided valid arguments.
        /// </summary>
        /// <param name="machineId">The id of the machine the license is for</param>
        /// <param name="licenseType">The type of license the machine holds</param>
        /// <param name="licenseStatus">The status of the machines license</param>
        /// <param name="machineCheckin">The last contact the machine with holds the license has made</param>
        /// <exception cref="ArgumentException">If machineId is null or white space, or if machineCheckin is not UTC</exception>
        public ArchivalLicenseInfo(string machineId, MachineLicenseType licenseType, MachineLicenseStatus licenseStatus, DateTime machineCheckin)
        {
            // Rejects null, empty and all-whitespace ids, so " " fails as well as null.
            if (string.IsNullOrWhiteSpace(machineId))
            {
                throw new ArgumentException("machineId");
            }

            // Only UTC check-ins are accepted; Local or Unspecified kinds throw even when the
            // instant is valid. The parameterless constructor and the setters skip both checks.
            if (machineCheckin.Kind != DateTimeKind.Utc)
            {
                throw new ArgumentException("machineCheckin");
            }

            MachineId = machineId;
            LicenseType = licenseType;
            LicenseStatus = licenseStatus;
            MachineCheckin = machineCheckin;
        }

        /// <summary>
        /// Override to make readable string
        /// </summary>
        /// <returns>Assembled string</returns>
        public override string ToString()
        {
            return "MachineId: " + MachineId
                + "; LicenseType: " + LicenseType
                + "; LicenseStatus: " + LicenseStatus + "; "
                + "MachineCheckin: " + MachineCheckin.ToString();
        }

        /// <summary>
        /// Check-in times within 100 ms count as equal; for example, ticks that differ by 1,000,000
        /// (100 ms) still match. Other fields must match exactly, and MachineId comparison is
        /// case-sensitive.
        /// </summary>
        public override bool Equals(object obj)
        {
            bool equals = false;
            ArchivalLicenseInfo otherLicenseInfo = obj as ArchivalLicenseInfo;
            // 100 ms is 1,000,000 ticks.
            long epsilonInTicks = TimeSpan.FromMilliseconds(100).Ticks;

            if (otherLicenseInfo != null)
            {
                equals = (this.LicenseStatus == otherLicenseInfo.LicenseStatus &&
                    this.LicenseType == otherLicenseInfo.LicenseType &&
                    Math.Abs(this.MachineCheckin.Ticks - otherLicenseInfo.MachineCheckin.Ticks) <= epsilonInTicks &&
                    this.MachineId == otherLicenseInfo.MachineId);
            }

            return equals;
        }

        /// <summary>
        /// Returns the reference-based hash, so two instances that are equal by Equals can still
        /// hash differently.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
