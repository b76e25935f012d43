using System;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using Talmevel.Storage.ContentStore.Common;

namespace Talmevel.Server.Services
{
    /// <summary>
    /// A data transfer object containing the encoding and package prefixes to update on the destination session.
    /// </summary>
    [DataContract]
    public class PrefixMapping
    {
        /// <summary>
        /// The encoding/package prefix to be updated.
        /// </summary>
        [DataMember]
        public Talmevel.Data.Core.Models.PrefixMappingType MappingType;

        /// <summary>
        /// The prefix name on the source.
        /// </summary>
        [DataMember]
        public string Source;

        /// <summary>
        /// The destination prefix for encoding/package.
        /// </summary>
        [DataMember]
        public string Target;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public PrefixMapping()
        {
        }

        /// <summary>
        /// Simple full parameter constructor.
        /// </summary>
        /// <param name="mappingType"><see cref="Talmevel.Data.Core.Models.PrefixMappingType"/> type of object persisted to database.</param>
        /// <param name="source">Source name.</param>
        /// <param name="target">Destination name.</param>
        public PrefixMapping(Talmevel.Data.Core.Models.PrefixMappingType mappingType , string source, string target)
        {
            // Values are stored as given, with no null or format checks, so a null prefix reaches
            // whatever applies the mapping. DataContractSerializer builds instances without
            // running either constructor, so a rule added here would not cover mappings received
            // through serialization.
            this.MappingType = mappingType;
            // Source is the prefix name on the source session, and Target is the prefix that
            // replaces it on the destination. MappingType decides whether the pair applies to an
            // encoding prefix or a package prefix.
            this.Source = source;
            this.Target = target;
        }
    }

    /// <summary>
    /// Object defining a sessions copy task to be executed by a service.
    /// </summary>
    [ServiceTaskResourceMapping(typeof(CopyServiceTaskSubState), "Copy_SubState_", "1b535a55-869f-4571-8f03-6e75d84ed2de")]
    [DataContract]
    public class CopyServiceTask : ServiceTask
    {
        /// <summary>
        /// GUID ID of the Session to replace with the source.
        /// </summary>
        [DataMember]
        public Guid SourceSessionPublicId;

        /// <summary>
        /// GUID ID of the baseline session to be replaced.
        /// </summary>
        [DataMember]
        public Guid TargetSessionPublicId;

        /// <summary>
        /// A collection of PrefixMapping objects corresponding to destination session file prefixes.
        /// </summary>
        [DataMember]
        public Collection<PrefixMapping> PrefixMappings;

        /// <summary>
        /// Source content store arguments.
        /// </summary>
        [DataMember]
        public ContentStoreArgumentsWithoutPassword SourceContentStoreArguments;

        /// <summary>
        /// Target content store arguments.
        /// </summary>
        [DataMember]
        public ContentStoreArgumentsWithoutPassword TargetContentStoreArguments;

        /// <summary>
        /// True if Podcast Encode was enabled on the source.
        /// </summary>
        [DataMember]
        public bool PodcastEncodeWasEnabled;

        /// <summary>
        /// True if Tablet Encode was enabled on the source.
        /// </summary>
        [DataMember]
        public bool TabletEncodeWasEnabled;

        /// <summary>
        /// True if we need to reset the processing settings of the source to force a reencode on the target
        /// </summary>
        [DataMember]
        public bool ReprocessRequired;

        /// <summary>
        /// Data related to external event targets.
        /// </summary>
        [DataMember]
        public EventTargetData[] EventTargetData;

        /// <summary>
        /// True if copy service task is a deferred copy service task.
        /// </summary>
        [DataMember]
        public bool IsDeferredCopy;
    }
}
