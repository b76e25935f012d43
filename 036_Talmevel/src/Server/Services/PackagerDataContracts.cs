using System.Collections.Generic;
using System.Runtime.Serialization;
using System;
using System.IO;
using System.Linq;
using Talmevel.Shared;
using Talmevel.Data;
using Talmevel.Storage.ContentStore.Common;

using Talmevel.Common.Helpers;
using Talmevel.Shared.Locations;

namespace Talmevel.Server.Services
{
    [Serializable]
    [DataContract]
    public class PackagerTask : Talmevel.Tasks.Common.BackendTaskMetadata
    {
        [DataMember]
        public int SessionID;
        [DataMember]
        public Guid SessionPublicID;
        [DataMember]
        public bool IsPackaged;
        [DataMember]
        public PackagerEventTarget[] EventTargets;
        [DataMember]
        public DateTime? ModificationTime;
        [DataMember]
        public bool FailedOnce;
        [DataMember]
        public ContentStoreArgumentsWithoutPassword ContentStoreArguments;
        [DataMember]
        public string[] Keynote6IgnoreFileFormatVersions;
        [DataMember]
        public bool Keynote6IgnoreBadIndex;
        [DataMember]
        public bool DetectAndFailProcessingOfPasswordProtectedPowerpoint;
    }

    [Serializable]
    [DataContract]
    public class PackagerEventTarget
    {
        [DataMember]
        public int AffiliationId;

        [DataMember]
        public int ID;

        [DataMember]
        public Guid PublicID;

        [DataMember]
        public EventTargetType Type;

        [DataMember]
        public string ImageFolder;

        [DataMember]
        public string FilePath;

        [DataMember]
        public string ThumbFolder;

        [DataMember]
        public PackagerEvent[] Events;

        [DataMember]
        public bool IsPackaged;

        [DataMember]
        public Guid? StreamID;

        [DataMember]
        public TimeSpan? ThumbnailInterval;

        [DataMember]
        public bool IncludePresenterNotes;

        /// <summary>
        /// This is a container path of a file in Azure blob storage. This is more or less immutable, and will
        /// not change while the packager job is running. It does not include the store name or type, which are also on the queue message
        /// </summary>
        /// <remarks>
        /// Deprecation note: Historically this property also contained a full path (directory and filename so is possibly an extension on
        /// a base path) to a file on a volume shared with the talmevel server volumeroot for the solution. e.g. the local directory of the servert
        /// causing an issue as the file name includes the talmevel volume root of the talmevel web sever and so will not line up with the backend volumeroot
        /// often resulting in missing powerpoint exceptions. This property is updated to be an object path in cloud storage and the local filecache
        /// will be searched for the correct file.
        ///
        /// POP-3304
        /// </remarks>
        [DataMember]
        public ContentStoreArgumentsWithoutPassword ContentStoreArguments;

        /// <summary>
        /// A flag to determine if the EventTarget is for a .unison file.
        /// It doesn't have a PreSigned URL to be passed into the backend.
        /// </summary>
        public bool IsUnisonJob = false;

        /// <summary>
        /// Runs before members are read, so a payload lacking IncludePresenterNotes yields true,
        /// while a newly constructed target starts at false.
        /// </summary>
        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            this.IncludePresenterNotes = true;
        }

        public IEnumerable<string> GetImageFilenames()
        {
            // When any event has AbsoluteSeconds, only those events name images; otherwise every
            // event does. Sequence numbers are de-duplicated and ascending, e.g. sequence 3, 1, 3
            // gives the files for 1 then 3. The query is lazy, so Events is read when the result
            // is enumerated.
            if (this.Events.Where(e => e.AbsoluteSeconds != null).Any())
            {
                return this.Events.Where(e => e.AbsoluteSeconds != null).Select(evnt => evnt.SequenceNumber).Distinct().OrderBy(sequenceNumber => sequenceNumber)
                .Select(sequenceNumber => PathHelpers.PathCombine(this.ImageFolder, FileLocations.EventTargetImageFilename(sequenceNumber)));
            }

            return this.Events.Select(evnt => evnt.SequenceNumber).Distinct().OrderBy(sequenceNumber => sequenceNumber)
                .Select(sequenceNumber => PathHelpers.PathCombine(this.ImageFolder, FileLocations.EventTargetImageFilename(sequenceNumber)));
        }

        // packagerengine is used in many apps where it reads a VolumeRoot from config.  workerhost nees to parse out
        // the container from the ContentArgs.   So everyone going forward should get this from ContentArgs
        // LocalPath is only used in the .key processor.   The rest of packagerengine is supposed to use 
        // ContentStore.  The .key processor will go away at some point, so this is just a temp artifact
        public string LocalBasePath { get; set; }

        /// <summary>
        /// When we are mapping PowerPoints, we don't store the base location in ContentStore args since its not a base, but a full file reference
        /// and the OldIppt stuff just treats all content store as base/filename like normal. Gross. No good way around in the time we have right now
        /// and this will disappear eventually.
        /// </summary>
        /// <remarks>requires setting LocalBasePath before hand.</remarks>
        public string LocalFilePath
        {
            get
            {
                // LocalBasePath must be set before reading this; nothing here fills it.
                return PathHelpers.PathCombine(LocalBasePath, FilePath);
            }
        }

        public string LocalManifestFilePath
        {
            get
            {
                switch(this.PackagerEventTargetType)
                {
                    case PackagerEventTargetType.Keynote:
                        // The manifest sits next to the deck with a suffix appended, e.g. FilePath
                        // "deck.key" gives "deck.key.text.xml" under LocalBasePath.
                        return PathHelpers.PathCombine(LocalBasePath, FilePath + ".text.xml");
                    default:
                        throw new NotSupportedException("Manifests are only currently supported with PackagerEventTargetType.Keynote type eventtargets");
                }
            }
        }

        public IEnumerable<string> GetThumbFilenames()
        {
            // Unlike GetImageFilenames there is no fallback to all events: with no timed events
            // this yields no thumbnails.
            return this.Events.Where(pe => pe.AbsoluteSeconds != null).Select(evnt => evnt.SequenceNumber).Distinct().OrderBy(sequenceNumber => sequenceNumber)
                .Select(sequenceNumber => PathHelpers.PathCombine(this.ThumbFolder, FileLocations.EventTargetImageFilename(sequenceNumber)));
        }

        public PackagerEventTarget Clone()
        {
            // Deep copy by a DataContractSerializer round trip; only DataMember fields survive it.
            using(var memoryStream = new MemoryStream())
            {
                var serializer = new DataContractSerializer(typeof(PackagerEventTarget));
                serializer.WriteObject(memoryStream, this);
                memoryStream.Position = 0;
                var clone = (PackagerEventTarget)serializer.ReadObject(memoryStream);
                // IsUnisonJob and LocalBasePath are not data members, so the round trip drops them
                // and they are copied by hand. A new non-DataMember field needs the same
                // treatment.
                clone.IsUnisonJob = this.IsUnisonJob;
                clone.LocalBasePath = this.LocalBasePath;
                return clone;
            }
        }

        public PackagerEventTargetType PackagerEventTargetType
        {
            get
            {
                // The check is case-sensitive, so "deck.KEY" counts as Powerpoint; every path not
                // ending in ".key" is treated as Powerpoint.
                if(this.FilePath.EndsWith(".key"))
                {
                    return PackagerEventTargetType.Keynote;
                }

                return PackagerEventTargetType.Powerpoint;
            }
        }
    }

    [Serializable]
    [DataContract]
    public class PackagerEvent
    {
        [DataMember]
        public long ID;
        [DataMember]
        public int SequenceNumber;
        [DataMember]
        public double Time;
        [DataMember]
        public string Caption; // AKA Slide name.
        [DataMember]
        public string Data; //AKA Slide transcript.

        [DataMember]
        public double? AbsoluteSeconds { get; set; }

        /// <summary>
        /// Comparison for sorting events by Time ascending; equal times compare as 0, so their
        /// relative order depends on the stability of the sort used.
        /// </summary>
        public static int CompareByTime(PackagerEvent x, PackagerEvent y)
        {
            if (x.Time > y.Time)
            {
                return 1;
            }

            if (x.Time < y.Time)
            {
                return -1;
            }
            else
                return 0;
        }
    }
}
