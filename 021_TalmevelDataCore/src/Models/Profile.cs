/*
 * Holds a user profile as a data contract. Each private backing field carries DataMember and is
 * what DataContractSerializer reads and writes, while the public properties wrap those fields for
 * code. Most properties pass values straight through. All four DateTime and DateTime? properties
 * relabel values of Kind Unspecified as Utc, both when set and when read. Doing it on read means a
 * value that deserialization wrote straight into the field, bypassing the setter, is still
 * normalized the first time it is read. A nested extended-properties object with no members
 * travels with each profile and can be swapped through its own property.
 */
namespace Talmevel.Data.Core.Models
{
    using Talmevel.Shared;
    using System;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    [DataContract]
    public class Profile
    {
        #region Members

        /// <summary>
        /// Initialized inline so that a profile built with new has a non-null extended-properties
        /// object. DataContractSerializer does not run field initializers when it creates an
        /// instance, so after deserialization this field holds whatever the serialized data gave
        /// it.
        /// </summary>
        [DataMember]
        private ProfileExtendedProperties extendedProperties = new ProfileExtendedProperties();

        #endregion

        #region Extended Properties

        /// <summary>
        /// The setter stores the given instance as it is, including null, and a later serialization
        /// writes out that same value.
        /// </summary>
        public ProfileExtendedProperties ExtendedProperties
        {
            [DebuggerStepThrough()]
            get { return this.extendedProperties; }
            [DebuggerStepThrough()]
            set { this.extendedProperties = value; }
        }

        #endregion

        #region Standard Properties
        /// <summary>
        /// DataMember sits on the backing field rather than the property, so the serialized member
        /// is named _FirstName and is set directly. Renaming a backing field therefore changes the
        /// serialized shape.
        /// </summary>
        [DataMember]
        private string _FirstName;
        
        public string FirstName
        {
            [DebuggerStepThrough()]
            get { return _FirstName; }
            [DebuggerStepThrough()]
            set { _FirstName = value; }
        }

        [DataMember]
        private string _LastName;
        
        public string LastName
        {
            [DebuggerStepThrough()]
            get { return _LastName; }
            [DebuggerStepThrough()]
            set { _LastName = value; }
        }

        [DataMember]
        private string _Email;
        
        public string Email
        {
            [DebuggerStepThrough()]
            get { return _Email; }
            [DebuggerStepThrough()]
            set { _Email = value; }
        }

        [DataMember]
        private DateTime _LastUpdatedDate;
        
        /// <summary>
        /// SpecifyKind only relabels the value and leaves the ticks unchanged. An Unspecified 09:00
        /// comes back as 09:00 Utc, while a Local or Utc value passes through unchanged and is not
        /// converted.
        /// </summary>
        public DateTime LastUpdatedDate
        {
            [DebuggerStepThrough()]
            get
            {
                // The check is needed in the getter as well as the setter because deserialization
                // writes _LastUpdatedDate directly. The first read then rewrites the field, so
                // calling this getter can change stored state.
                if (_LastUpdatedDate.Kind == DateTimeKind.Unspecified)
                {
                    _LastUpdatedDate = DateTime.SpecifyKind(_LastUpdatedDate, DateTimeKind.Utc);
                }
                return _LastUpdatedDate;
            }
            [DebuggerStepThrough()]
            set
            {
                // The value is assigned first and the field is relabeled right after, so the very
                // next read already sees Utc without the getter having to change anything.
                _LastUpdatedDate = value;
                if (_LastUpdatedDate.Kind == DateTimeKind.Unspecified)
                {
                    _LastUpdatedDate = DateTime.SpecifyKind(_LastUpdatedDate, DateTimeKind.Utc);
                }
            }
        }

        [DataMember]
        private DateTime _CreateDate;
        
        /// <summary>
        /// Follows the same rule as LastUpdatedDate. Because default(DateTime) has Kind
        /// Unspecified, an unset CreateDate reads back as DateTime.MinValue with Kind Utc.
        /// </summary>
        public DateTime CreateDate
        {
            [DebuggerStepThrough()]
            get
            {
                if (_CreateDate.Kind == DateTimeKind.Unspecified)
                {
                    _CreateDate = DateTime.SpecifyKind(_CreateDate, DateTimeKind.Utc);
                }
                return _CreateDate;
            }
            [DebuggerStepThrough()]
            set
            {
                _CreateDate = value;
                if (_CreateDate.Kind == DateTimeKind.Unspecified)
                {
                    _CreateDate = DateTime.SpecifyKind(_CreateDate, DateTimeKind.Utc);
                }
            }
        }

        [DataMember]
        private Guid? _ForgotPasswordTokenId;

        public Guid? ForgotPasswordTokenId
        {
            [DebuggerStepThrough()]
            get { return _ForgotPasswordTokenId; }
            [DebuggerStepThrough()]
            set { _ForgotPasswordTokenId = value; }
        }

        [DataMember]
        private DateTime? _LastForgotPasswordDate;
        
        public DateTime? LastForgotPasswordDate
        {
            [DebuggerStepThrough()]
            get
            {
                // A null value skips the relabeling and stays null. Only a present value with Kind
                // Unspecified is rewritten as Utc; other kinds are returned as they are.
                if (_LastForgotPasswordDate.HasValue)
                {
                    if (_LastForgotPasswordDate.Value.Kind == DateTimeKind.Unspecified)
                    {
                        _LastForgotPasswordDate = DateTime.SpecifyKind(_LastForgotPasswordDate.Value, DateTimeKind.Utc);
                    }
                }
                return _LastForgotPasswordDate;
            }
            [DebuggerStepThrough()]
            set
            {
                // Null is stored as given; the HasValue check below keeps .Value from throwing on
                // it.
                _LastForgotPasswordDate = value;
                if (_LastForgotPasswordDate.HasValue)
                {
                    if (_LastForgotPasswordDate.Value.Kind == DateTimeKind.Unspecified)
                    {
                        _LastForgotPasswordDate = DateTime.SpecifyKind(_LastForgotPasswordDate.Value, DateTimeKind.Utc);
                    }
                }
            }
        }

        [DataMember]
        private bool _SandboxFolderCreated;
        
        public bool SandboxFolderCreated
        {
            [DebuggerStepThrough()]
            get { return _SandboxFolderCreated; }
            [DebuggerStepThrough()]
            set { _SandboxFolderCreated = value; }
        }

        /// <summary>
        /// Stored exactly as the GuidedTourType value supplied by the caller or the serialized
        /// data, with no masking or validation here.
        /// </summary>
        [DataMember]
        private GuidedTourType _CompletedToursMask;
        
        public GuidedTourType CompletedToursMask
        {
            [DebuggerStepThrough()]
            get { return _CompletedToursMask; }
            [DebuggerStepThrough()]
            set { _CompletedToursMask = value; }
        }

        [DataMember]
        private int? _AcceptedEulaVersion;
        
        public int? AcceptedEulaVersion
        {
            [DebuggerStepThrough()]
            get { return _AcceptedEulaVersion; }
            [DebuggerStepThrough()]
            set { _AcceptedEulaVersion = value; }
        }

        [DataMember]
        private int? _affiliationId;
        
        public int? affiliationId
        {
            [DebuggerStepThrough()]
            get { return _affiliationId; }
            [DebuggerStepThrough()]
            set { _affiliationId = value; }
        }

        [DataMember]
        private bool? _OptsOutOfShareEmails;
        
        public bool? OptsOutOfShareEmails
        {
            [DebuggerStepThrough()]
            get { return _OptsOutOfShareEmails; }
            [DebuggerStepThrough()]
            set { _OptsOutOfShareEmails = value; }
        }

        [DataMember]
        private bool _MailLectureNotifications;
        
        public bool MailLectureNotifications
        {
            [DebuggerStepThrough()]
            get { return _MailLectureNotifications; }
            [DebuggerStepThrough()]
            set { _MailLectureNotifications = value; }
        }

        [DataMember]
        private bool _HasLoggedIn;
        
        public bool HasLoggedIn
        {
            [DebuggerStepThrough()]
            get { return _HasLoggedIn; }
            [DebuggerStepThrough()]
            set { _HasLoggedIn = value; }
        }

        [DataMember]
        private string _Bio;
        
        public string Bio
        {
            [DebuggerStepThrough()]
            get { return _Bio; }
            [DebuggerStepThrough()]
            set { _Bio = value; }
        }

        [DataMember]
        private string _SupplementalData;
        
        public string SupplementalData
        {
            [DebuggerStepThrough()]
            get { return _SupplementalData; }
            [DebuggerStepThrough()]
            set { _SupplementalData = value; }
        }

        [DataMember]
        private DateTime? _LastActivityDate;
        
        /// <summary>
        /// Follows the nullable pattern of LastForgotPasswordDate: null stays null, and an
        /// Unspecified value becomes Utc on set or on its first read.
        /// </summary>
        public DateTime? LastActivityDate
        {
            [DebuggerStepThrough()]
            get
            {
                if (_LastActivityDate.HasValue)
                {
                    if (_LastActivityDate.Value.Kind == DateTimeKind.Unspecified)
                    {
                        _LastActivityDate = DateTime.SpecifyKind(_LastActivityDate.Value, DateTimeKind.Utc);
                    }
                }
                return _LastActivityDate;
            }
            [DebuggerStepThrough()]
            set
            {
                _LastActivityDate = value;
                if (_LastActivityDate.HasValue)
                {
                    if (_LastActivityDate.Value.Kind == DateTimeKind.Unspecified)
                    {
                        _LastActivityDate = DateTime.SpecifyKind(_LastActivityDate.Value, DateTimeKind.Utc);
                    }
                }
            }
        }

        [DataMember]
        private Guid? _EmailVerificationCode;
        
        public Guid? EmailVerificationCode
        {
            [DebuggerStepThrough()]
            get { return _EmailVerificationCode; }
            [DebuggerStepThrough()]
            set { _EmailVerificationCode = value; }
        }

        [DataMember]
        private bool? _IsVerified;
        
        public bool? IsVerified
        {
            [DebuggerStepThrough()]
            get { return _IsVerified; }
            [DebuggerStepThrough()]
            set { _IsVerified = value; }
        }
        #endregion

        /// <summary>
        /// Declares no members, so it serializes as an empty element. It is the type of the
        /// extendedProperties field above, which creates an instance through its initializer.
        /// </summary>
        [DataContract]
        [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses",
            Justification = "Instantiated by fuse_core at runtime.")]
        public class ProfileExtendedProperties
        {
            // No additional extended properties.
        }
    }
}
