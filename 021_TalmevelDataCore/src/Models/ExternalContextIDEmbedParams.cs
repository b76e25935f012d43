/*
 * Carries an external context string, an int ID and a Guid PublicID, plus an optional start time,
 * an interactivity string and a set of optional display switches, as a serializable contract.
 * Every property passes straight through to a private [DataMember] field, and only those fields
 * are read and written by the serializer. The Nullable<bool> switches have three states, so code
 * that reads them must decide how to treat null as opposed to false.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class ExternalContextIDEmbedParams
    {
        [DataMember]
        private string _ExternalContext;
        [DataMember]
        private int _ID;
        [DataMember]
        private Guid _PublicID;
        /// <summary>
        /// Nullable, so an absent start time is null rather than 0; a 0 stored here is a real
        /// value.
        /// </summary>
        [DataMember]
        private Nullable<int> _StartTime;
        [DataMember]
        private string _Interactivity;
        /// <summary>
        /// Each switch can be true, false or null; default(bool?) is null, so a new instance starts
        /// with all of them null.
        /// </summary>
        [DataMember]
        private Nullable<bool> _Autoplay;
        [DataMember]
        private Nullable<bool> _ShowBreakout;
        [DataMember]
        private Nullable<bool> _ShowTitle;
        [DataMember]
        private Nullable<bool> _ShowLogo;
        [DataMember]
        private Nullable<bool> _ShowCaptions;
        // extended properties
        [DataMember]
        private ExternalContextIDEmbedParamsExtendedProperties extendedProperties = new ExternalContextIDEmbedParamsExtendedProperties();

        /// <summary>
        /// Set by the initializer only on construction with new; after deserialization it holds
        /// what the payload carried, since initializers are skipped.
        /// </summary>
        public ExternalContextIDEmbedParamsExtendedProperties ExtendedProperties
        {
            get { return extendedProperties; }
            set { extendedProperties = value; }
        }

        public string ExternalContext
        {
            get { return _ExternalContext; }
            set { _ExternalContext = value; }
        }

        public int ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        public Guid PublicID
        {
            get { return _PublicID; }
            set { _PublicID = value; }
        }

        public Nullable<int> StartTime
        {
            get { return _StartTime; }
            set { _StartTime = value; }
        }

        public string Interactivity
        {
            get { return _Interactivity; }
            set { _Interactivity = value; }
        }

        public Nullable<bool> Autoplay
        {
            get { return _Autoplay; }
            set { _Autoplay = value; }
        }

        public Nullable<bool> ShowBreakout
        {
            get { return _ShowBreakout; }
            set { _ShowBreakout = value; }
        }

        public Nullable<bool> ShowTitle
        {
            get { return _ShowTitle; }
            set { _ShowTitle = value; }
        }

        public Nullable<bool> ShowLogo
        {
            get { return _ShowLogo; }
            set { _ShowLogo = value; }
        }

        public Nullable<bool> ShowCaptions
        {
            get { return _ShowCaptions; }
            set { _ShowCaptions = value; }
        }

        /// <summary>
        /// Empty contract: it serializes no data.
        /// </summary>
        [DataContract]
        public class ExternalContextIDEmbedParamsExtendedProperties
        {
        }
    }
}
