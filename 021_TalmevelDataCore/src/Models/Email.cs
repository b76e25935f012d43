/*
 * Describes one email to be sent, as a serializable data contract. The properties are direct
 * pass-throughs to private [DataMember] fields, with no checks on the addresses or arguments. The
 * sender, recipients, culture and argument lists are all single strings, and this class does not
 * parse them. The email type is a Guid, and the body can also carry a structured XElement model.
 */
using System;
using System.Xml.Linq;
using System.Runtime.Serialization;
using Talmevel.Data;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Data contract for Email item.
    /// </summary>
	[DataContract]
	public class Email
	{
        /// <summary>
        /// ExtendedProperties object for this DataContract type.
        /// </summary>
        public EmailExtendedProperties ExtendedProperties
        {
	        get
	        {
		        return extendedProperties;
	        }
	        set
	        {
		        extendedProperties = value;
	        }
        }

		#region Private Members
        /// <summary>
        /// The initializer runs only on construction with new. Deserialization sets this field from
        /// the payload, and the setter accepts null.
        /// </summary>
        [DataMember]
        private EmailExtendedProperties extendedProperties = new EmailExtendedProperties();
		[DataMember]
		private String _Culture;
		[DataMember]
		private String _From;
		[DataMember]
		private String _To;
		[DataMember]
		private String _ReplyTo;
		[DataMember]
		private String _Cc;
		/// <summary>
		/// This field backs the SubjectArguments property. Its field name, _SubjectBodyArguments,
		/// is the name that gets serialized.
		/// </summary>
		[DataMember]
		private String _SubjectBodyArguments;
		/// <summary>
		/// This Guid is non-nullable, so it always holds some value even when never set.
		/// </summary>
		[DataMember]
		private Guid _EmailTypeID;
		[DataMember]
		private String _BodyArguments;
		[DataMember]
		private Int32? _AffiliationID;
		/// <summary>
		/// The XElement is held by reference. A caller that changes the element after assigning it
		/// changes what this Email carries.
		/// </summary>
		[DataMember]
		private XElement _BodyTemplateModel;
		#endregion //Private Members


        /// <summary>
        /// DataContract for the properties of <see cref="Email"/> that it either
        /// does not contain or that the compiled binary currently cannot find.
        /// </summary>
        [DataContract]
        public class EmailExtendedProperties
        {
	    }
	
		#region Public Properties
		
		public String Culture
		{
			get { return _Culture; }
			set { _Culture = value; }
		}
		
		public String From
		{
			get { return _From; }
			set { _From = value; }
		}
		
		public String To
		{
			get { return _To; }
			set { _To = value; }
		}
		
		public String ReplyTo
		{
			get { return _ReplyTo; }
			set { _ReplyTo = value; }
		}
		
		public String Cc
		{
			get { return _Cc; }
			set { _Cc = value; }
		}
		
		/// <summary>
		/// SubjectArguments stores into _SubjectBodyArguments. That field is kept separate from
		/// _BodyArguments, and the two are never merged or copied here.
		/// </summary>
		public String SubjectArguments
		{
			get { return _SubjectBodyArguments; }
			set { _SubjectBodyArguments = value; }
		}
		
		public Guid EmailTypeID
		{
			get { return _EmailTypeID; }
			set { _EmailTypeID = value; }
		}
		
		public String BodyArguments
		{
			get { return _BodyArguments; }
			set { _BodyArguments = value; }
		}
		
		public Int32? AffiliationID
		{
			get { return _AffiliationID; }
			set { _AffiliationID = value; }
		}
		
		public XElement BodyTemplateModel
		{
			get { return _BodyTemplateModel; }
			set { _BodyTemplateModel = value; }
		}
		
		#endregion //Public Properties
	}
}
