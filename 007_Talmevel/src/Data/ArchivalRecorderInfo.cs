namespace Talmevel.Data
{
    // Changes to this file must be backwards compatible in loading/deserializing.

    using System.ServiceModel;
    using System.Runtime.Serialization;

    using Talmevel.Shared;

    /// <summary>
    /// A class that represents an archive entry for a RecorderInfo for a stream.
    /// </summary>
    [DataContract]
    public class ArchivalRecorderInfo
    {
        /// <summary>
        /// The local Id for this recorderInfo.
        /// </summary>
        [DataMember]
        public int ID;

        /// <summary>
        /// Gets or sets the recorderType for this recorder info.
        /// </summary>
        [DataMember]
        public RecorderType RecorderType;

        /// <summary>
        /// Gets or sets the machine id of this recorder.
        /// </summary>
        [DataMember]
        public string MachineID;

        /// <summary>
        /// Gets or sets the ip address of this recorder.
        /// </summary>
        [DataMember]
        public string IPAddress;

        /// <summary>
        /// Gets or sets the build version of the client app for this recorder.
        /// </summary>
        [DataMember]
        public string ClientBuildVersion;

        /// <summary>
        /// Gets or sets the version of the client apps for this recorder.
        /// </summary>
        [DataMember]
        public string ClientAppsVersion;

        /// <summary>
        /// Gets or sets the operating system version of this recorder.
        /// </summary>
        [DataMember]
        public string OSVersion;

        /// <summary>
        /// Gets or sets the client name of this recorder.
        /// </summary>
        [DataMember]
        public string ClientName;

        /// <summary>
        /// Initializes a new instance of the <see cref="ArchivalRecorderInfo"/> class.
        /// </summary>
        /// <param name="id">The local Id of this RecorderInfo.</param>
        /// <param name="recorderType">The recorder type.</param>
        /// <param name="machineId">The machine id of this recorder.</param>
        /// <param name="ipAddress">The IP address of this recorder.</param>
        /// <param name="clientBuildVersion">The build version of the client app of this recorder.</param>
        /// <param name="clientAppsVersion">The version of the client of this recorder.</param>
        /// <param name="osVersion">The operating system version of this recorder.</param>
        /// <param name="clientName">The client name of this recorder.</param>
        public ArchivalRecorderInfo(
            int id,
            RecorderType recorderType,
            string machineId,
            string ipAddress,
            string clientBuildVersion,
            string clientAppsVersion,
            string osVersion,
            string clientName)
        {
            // Loading an archive bypasses this constructor. ID is what
            // ArchivalStream.RecorderInfoId refers to.
            this.ID = id;
            this.RecorderType = recorderType;
            // All the string members are stored verbatim and may be null. None of them is parsed
            // or validated here.
            this.MachineID = machineId;
            this.IPAddress = ipAddress;
            this.ClientBuildVersion = clientBuildVersion;
            this.ClientAppsVersion = clientAppsVersion;
            this.OSVersion = osVersion;
            this.ClientName = clientName;
        }
    }
}
