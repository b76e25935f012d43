/*
 * Data contract pairing a thumbnail file name with its TimeSpan value.
 */
using System;
using System.Runtime.Serialization;

namespace Talmevel.Server.Services
{
    [DataContract]
    public class UnisonThumbnail
    {
        [DataMember]
        public string Filename;

        [DataMember]
        public TimeSpan Time;
    }
}
