using Talmevel.Media;
using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Model used to represent an available device to record from. Includes information necessary to display
    /// device on responsive recorder.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Talmevel.Data")]
    public class RemoteRecorderDevice
    {
        /// <summary>
        /// Whether or not this recorder should record from this device. Note that this value is NOT always true for devices
        /// which are enabled within the config file - if a customer has a Windows machine with a webcam, their config may say that they
        /// should record from the webcam and the microphone, but for various reasons, such as Canon cameras not being able to stream to a rasparberry pi,
        /// we have the ability to not use one of these sources during a recording. We store this value in the remote_recorder_device row which
        /// represents this device for its lifetime.
        /// </summary>
        [DataMember]
        public Boolean Record { get; set; }


        /// <summary>
        /// Device identifier
        /// </summary>
        [DataMember]
        public String DeviceId { get; set; }

        /// <summary>
        /// Height of the video being captured from this device (based on the output size of the device at preview time)
        /// </summary>
        [DataMember]
        public Int32? Height { get; set; }

        /// <summary>
        /// Name of the video or audio device (ex., [Input audio, high definition audio device])
        /// </summary>
        [DataMember]
        public String Name { get; set; }

        /// <summary>
        /// Path for listening to an AudioStreamingService created AAC ADTS stream.
        /// </summary>
        [DataMember]
        public String AudioPreviewUrl { get; set; }

        /// <summary>
        /// Path for listening to a H264 VideoStreamingService created HLS stream.
        /// </summary>
        [DataMember]
        public String VideoPreviewUrl { get; set; }

        /// <summary>
        /// DateTime (UTC) of the back when the device was last previewed.
        /// </summary>
        [DataMember]
        public DateTime? LastPreviewUpdateDateTime { get; set; }

        /// <summary>
        /// The type of media associated with the device (video, audio)
        /// </summary>
        [DataMember]
        public DeviceMediaType Type { get; set; }

        /// <summary>
        /// Width of the video being captured from this device (based on the output size of the device at preview time)
        /// </summary>
        [DataMember]
        public Int32? Width { get; set; }

        /// <summary>
        /// A flag used to communicate to me that the incoming webpage is failing to include necessary fields for forward
        /// compatibility.
        /// </summary>
        [DataMember]
        public Boolean MissingData { get; set; }

        /// <summary>
        /// Determines if this recorder thinks this device is the primary audio source for the recording.
        /// </summary>
        [DataMember]
        public Boolean IsPrimaryAudioDevice { get; set; }

        /// <summary>
        /// Determines if this recorder thinks this device is the primary video source for the recording.
        /// </summary>
        [DataMember]
        public Boolean IsPrimaryVideoDevice { get; set; }
    }
}
