/*
 * Describes one transcription provider configuration: its endpoint and credentials, pricing,
 * accuracy, turnaround, credential type, vendor details and display flags. Top-level values sit in
 * underscored private [DataMember] fields behind pass-through properties. The nested
 * ExtendedProperties class instead uses auto-properties marked [DataMember], so its members
 * serialize under their plain property names. No property validates or derives anything, so
 * consumers see exactly what was stored.
 */
using Talmevel.Data;
using Talmevel.Shared;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class TranscriptionProvider
    {
        /// <summary>
        /// Its [DataMember] auto-properties serialize under names such as ShowInUI and DisplayName,
        /// without the underscore used by the outer fields.
        /// </summary>
        [DataContract]
        public class TranscriptionProviderExtendedProperties
        {
            /// <summary>
            /// The bool flags default to false, so for example ShowInUI stays false unless
            /// something sets it to true.
            /// </summary>
            [DataMember] public bool AllowSendingFolderName { get; set; }
            [DataMember] public bool NeedsCustomerUserKey { get; set; }
            [DataMember] public bool NeedsCustomerPrivateKey { get; set; }
            [DataMember] public bool NeedsCustomerAccountInfo { get; set; }
            [DataMember] public bool ShowInUI { get; set; }
            /// <summary>
            /// DisplayName and Description default to null when never set.
            /// </summary>
            [DataMember] public string DisplayName { get; set; }
            [DataMember] public string Description { get; set; }
        }

        [DataMember]
        private string _Username;

        /// <summary>
        /// Credentials are ordinary [DataMember] fields, so every serialized copy of this object
        /// includes them alongside the other settings.
        /// </summary>
        [DataMember]
        private string _Password;

        [DataMember]
        private string _URL;

        [DataMember]
        private TranscriptionProviderType _ProviderType;

        /// <summary>
        /// The only nullable number here, so a provider can leave the timeout unset (null) rather
        /// than giving it a value of 0.
        /// </summary>
        [DataMember]
        private double? _MediaDownloadTimeoutSeconds;

        /// <summary>
        /// Price, accuracy and turnaround are non-nullable, so a provider that never set them
        /// serializes 0 for each.
        /// </summary>
        [DataMember]
        private double _Price;

        [DataMember]
        private double _Accuracy;

        [DataMember]
        private int _TurnaroundHours;
        
        /// <summary>
        /// A non-nullable enum, so it takes the enum's zero value until assigned.
        /// </summary>
        [DataMember]
        private TranscriptionCredentialType _TranscriptionCredentialType;
        
        [DataMember]
        private string _CompanyName;
        
        [DataMember]
        private string _SupportUrl;
        
        [DataMember]
        private string _ProviderName;

        /// <summary>
        /// PrivateKey and UserKey are serialized like _Password above.
        /// </summary>
        [DataMember]
        private string _PrivateKey;

        [DataMember]
        private string _UserKey;

        /// <summary>
        /// These four bools default to false when never assigned.
        /// </summary>
        [DataMember]
        private bool _IsWhiteLabel;

        [DataMember]
        private bool _IsUserViewable;

        [DataMember]
        private bool _AcceptsVideoMedia;

        [DataMember]
        private bool _EnableProviderCallbackUrl;

        /// <summary>
        /// A nullable enum: null means no vendor id is attached.
        /// </summary>
        [DataMember]
        private OEMCaptionVendors? _OEMVendorId;

        /// <summary>
        /// The initializer runs only for objects built with new. After deserialization, this field
        /// holds whatever the payload carried for it.
        /// </summary>
        [DataMember]
        private TranscriptionProviderExtendedProperties extendedProperties = new TranscriptionProviderExtendedProperties();

        public TranscriptionProviderExtendedProperties ExtendedProperties
        {
            get
            {
                return extendedProperties;
            }

            set
            {
                this.extendedProperties = value;
            }
        }

        public string Username
        {
            get
            {
                return _Username;
            }
            set
            {
                this._Username = value;
            }
        }

        public string Password
        {
            get
            {
                return _Password;
            }
            set
            {
                this._Password = value;
            }
        }

        public string URL
        {
            get
            {
                return _URL;
            }
            set
            {
                this._URL = value;
            }
        }

        public TranscriptionProviderType ProviderType
        {
            get
            {
                return _ProviderType;
            }
            set
            {
                this._ProviderType = value;
            }
        }

        public double? MediaDownloadTimeoutSeconds
        {
            get
            {
                return _MediaDownloadTimeoutSeconds;
            }
            set
            {
                this._MediaDownloadTimeoutSeconds = value;
            }
        }

        public double Price
        {
            get
            {
                return _Price;
            }
            set
            {
                this._Price = value;
            }
        }

        public double Accuracy
        {
            get
            {
                return _Accuracy;
            }
            set
            {
                this._Accuracy = value;
            }
        }

        public int TurnaroundHours
        {
            get
            {
                return _TurnaroundHours;
            }
            set
            {
                this._TurnaroundHours = value;
            }
        }

        /// <summary>
        /// The property shares its name with its enum type, which C# allows.
        /// </summary>
        public TranscriptionCredentialType TranscriptionCredentialType
        {
            get
            {
                return _TranscriptionCredentialType;
            }
            set
            {
                this._TranscriptionCredentialType = value;
            }
        }
        
        public string CompanyName
        {
            get
            {
                return _CompanyName;
            }
            set
            {
                this._CompanyName = value;
            }
        }

        public string SupportUrl
        {
            get
            {
                return _SupportUrl;
            }
            set
            {
                this._SupportUrl = value;
            }
        }

        public string ProviderName
        {
            get
            {
                return _ProviderName;
            }

            set
            {
                this._ProviderName = value;
            }
        }

        public string PrivateKey
        {
            get
            {
                return _PrivateKey;
            }

            set
            {
                this._PrivateKey = value;
            }
        }

        public string UserKey
        {
            get
            {
                return _UserKey;
            }

            set
            {
                this._UserKey = value;
            }
        }

        public bool IsWhiteLabel
        {
            get
            {
                return _IsWhiteLabel;
            }

            set
            {
                this._IsWhiteLabel = value;
            }
        }

        public bool IsUserViewable
        {
            get
            {
                return _IsUserViewable;
            }

            set
            {
                this._IsUserViewable = value;
            }
        }

        public bool AcceptsVideoMedia
        {
            get
            {
                return _AcceptsVideoMedia;
            }

            set
            {
                this._AcceptsVideoMedia = value;
            }
        }

        public bool EnableProviderCallbackUrl
        {
            get
            {
                return _EnableProviderCallbackUrl;
            }

            set
            {
                this._EnableProviderCallbackUrl = value;
            }
        }

        /// <summary>
        /// Returns the nullable enum as stored, so callers must check HasValue before using it.
        /// </summary>
        public OEMCaptionVendors? OEMVendorId
        {
            get
            {
                return _OEMVendorId;
            }
            set
            {
                this._OEMVendorId = value;
            }
        }
    }
}
