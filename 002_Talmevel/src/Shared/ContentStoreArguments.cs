/*
 * Carries content-store settings (store root locations, preferred store type, an EC2 flag and
 * credentials) as data contracts in two shapes, one with a password and one without. Implicit
 * conversions copy every shared property between them, and a null source converts to null. Going
 * to the password-free shape drops the password; coming back does not restore it but reads
 * Settings.Default.ContentStorePassword, so a round trip replaces whatever password the original
 * carried.
 */
using System;
using System.Runtime.Serialization;

namespace Talmevel.Shared
{
    [DataContract]
    public class ContentStoreArguments
    {
        [DataMember]
        public string DataContentStoreRoot { get; set; }

        [DataMember]
        public string LogStoreRoot { get; set; }

        [DataMember]
        public string Password { get; set; }

        [DataMember]
        public PreferredContentStoreType PreferredContentStoreType { get; set; }

        [DataMember]
        public bool UseEc2 { get; set; }

        [DataMember]
        public string Username { get; set; }

        [DataMember]
        public string WebContentStoreRoot { get; set; }

        [DataMember]
        public string ArchiveContentStoreRoot { get; set; }

        [DataMember]
        public string DownloadContentStoreRoot { get; set; }

        /// <summary>
        /// Being implicit, this conversion runs silently wherever an instance is assigned or passed
        /// as the password-free type, copying each property except Password.
        /// </summary>
        public static implicit operator ContentStoreArgumentsWithoutPassword(ContentStoreArguments arguments)
        {
            ContentStoreArgumentsWithoutPassword result = null;
            if (arguments != null)
            {
                result = new ContentStoreArgumentsWithoutPassword
                {
                    DataContentStoreRoot = arguments.DataContentStoreRoot,
                    PreferredContentStoreType = arguments.PreferredContentStoreType,
                    UseEc2 = arguments.UseEc2,
                    Username = arguments.Username,
                    WebContentStoreRoot = arguments.WebContentStoreRoot,
                    ArchiveContentStoreRoot = arguments.ArchiveContentStoreRoot,
                    LogStoreRoot = arguments.LogStoreRoot,
                    DownloadContentStoreRoot = arguments.DownloadContentStoreRoot
                };
            }
            return result;
        }
    }

    /// <summary>
    /// Unlike the class above, also marked Serializable, so it supports runtime serialization as
    /// well as data-contract serialization.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ContentStoreArgumentsWithoutPassword
    {
        [DataMember]
        public string DataContentStoreRoot { get; set; }

        [DataMember]
        public PreferredContentStoreType PreferredContentStoreType { get; set; }

        [DataMember]
        public string LogStoreRoot { get; set; }

        [DataMember]
        public bool UseEc2 { get; set; }

        [DataMember]
        public string Username { get; set; }

        [DataMember]
        public string WebContentStoreRoot { get; set; }

        [DataMember]
        public string ArchiveContentStoreRoot { get; set; }

        [DataMember]
        public string DownloadContentStoreRoot { get; set; }

        public static implicit operator ContentStoreArguments(ContentStoreArgumentsWithoutPassword arguments)
        {
            ContentStoreArguments result = null;
            if (arguments != null)
            {
                // The password is read from the application setting at conversion time, not from
                // any earlier instance, so converting the same instance again after the setting
                // changes yields a different password.
                result = new ContentStoreArguments
                {
                    DataContentStoreRoot = arguments.DataContentStoreRoot,
                    Password = Settings.Default.ContentStorePassword,
                    PreferredContentStoreType = arguments.PreferredContentStoreType,
                    UseEc2 = arguments.UseEc2,
                    Username = arguments.Username,
                    WebContentStoreRoot = arguments.WebContentStoreRoot,
                    ArchiveContentStoreRoot = arguments.ArchiveContentStoreRoot,
                    LogStoreRoot = arguments.LogStoreRoot,
                    DownloadContentStoreRoot = arguments.DownloadContentStoreRoot
                };
            }
            return result;
        }
    }
}
