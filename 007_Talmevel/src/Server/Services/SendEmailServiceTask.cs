/*
 * Serializable task that carries one email message as a nested data object. The nested type holds
 * the email type id, culture, sender, reply-to and recipient addresses, the argument arrays for
 * subject and body, an optional affiliation and an XML body template model. Its logging goes
 * through a dedicated property provider. The full constructor checks the email type and the
 * recipient before storing anything, while the empty constructor allows an instance with no checks
 * at all.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Talmevel.Common;
using Talmevel.Data;
using static Talmevel.Data.Logging.WCFLogProviders;
using Talmevel.LoggerLib;

namespace Talmevel.Server.Services
{
    [ServiceTaskResourceMapping(typeof (TaskState), "SendEmail_TaskState_", new string[] { "B99C68F0-98C5-4f17-B443-6ED22EBD7C18" })]
    [DataContract]
    public class SendEmailServiceTask : ServiceTask
    {
        [DataMember]
        public EmailData EmailMessage { get; set; }

        [DataContract]
        [LoggingPropertyProvider(typeof(SendEmailServiceTaskEmailDataProvider))]
        public class EmailData
        {
            [DataMember]
            public Guid EmailTypeID { get; set; }

            [DataMember]
            public CultureInfo Culture { get; set; }

            [DataMember]
            public string From { get; set; }

            [DataMember]
            public string ReplyTo { get; set; }

            [DataMember]
            public string To { get; set; }

            [DataMember]
            public string Cc { get; set; }

            [DataMember]
            public string[] SubjectArguments { get; set; }

            [DataMember]
            public string[] BodyArguments { get; set; }

            [DataMember]
            public int? AffiliationID { get; set; }

            [DataMember]
            public XElement BodyTemplateModel { get; set; }

            /// <summary>
            /// Makes no checks, so an instance built this way can have an empty type id and no
            /// recipient.
            /// </summary>
            public EmailData() { }

            /// <summary>
            /// ReplyTo has no parameter and stays null unless it is set afterwards; cc, both
            /// argument arrays, the affiliation and the template model default to null.
            /// </summary>
            public EmailData(Guid emailTypeID, CultureInfo culture, string from, string to, string cc = null, string[] subjectArguments = null, string[] bodyArguments = null, int? affiliationID = null, XElement bodyTemplateModel = null)
            {
                // An empty Guid for the email type is rejected here, before any property is
                // assigned.
                ChkArg.AreNotEqual(emailTypeID, Guid.Empty, "emailTypeID");
                // To must be neither null nor empty; From and culture are not checked and may be
                // null.
                ChkArg.IsNotNullOrEmpty(to, "to");

                this.EmailTypeID = emailTypeID;
                this.Culture = culture;
                this.From = from;
                this.To = to;
                this.Cc = cc;
                this.SubjectArguments = subjectArguments;
                this.BodyArguments = bodyArguments;
                this.AffiliationID = affiliationID;
                this.BodyTemplateModel = bodyTemplateModel;
            }
        }
    }
}
