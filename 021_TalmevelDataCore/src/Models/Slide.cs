/*
 * Holds one slide: its id, number, title, content text and an extension object. The private
 * [DataMember] fields are serialized, and the properties pass values through unchanged.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Cryptography.X509Certificates;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class Slide
    {
        public SlideExtendedProperties ExtendedProperties
        {
            get { return extendedProperties; }
            set { extendedProperties = value; }
        }

        public Guid PublicId
        {
            get { return _PublicId; }
            set { _PublicId = value; }
        }

        /// <summary>
        /// A uint, so the number cannot be negative; no starting value such as 0 or 1 is enforced
        /// here.
        /// </summary>
        public uint SlideNumber
        {
            get { return _SlideNumber; }
            set { _SlideNumber = value; }
        }

        public string Title
        {
            get { return _Title; }
            set { _Title = value; }
        }

        public string Content
        {
            get { return _Content; }
            set { _Content = value; }
        }
        [DataMember]
        private SlideExtendedProperties extendedProperties = new SlideExtendedProperties();
        [DataMember]
        private Guid _PublicId;
        [DataMember]
        private uint _SlideNumber;
        [DataMember]
        private string _Title;
        [DataMember]
        private string _Content;
        
        [DataContract]
        public class SlideExtendedProperties
        {
            /// <summary>
            /// SlideDeckId has no [DataMember], so ImageUrl is the only value serialized from this
            /// nested type.
            /// </summary>
            public Guid SlideDeckId { get; set; }
            [DataMember]
            public string ImageUrl { get; set; }
        }
    }
}
