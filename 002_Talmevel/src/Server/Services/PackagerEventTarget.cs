using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using Talmevel.Data;
using Talmevel.Shared;

namespace Talmevel.Server.Services
{
    /// <summary>
    /// The packager event target, such as a presentation file that may have captioned
    /// events.
    /// </summary>
    [Serializable]
    [DataContract]
    public class PackagerEventTarget
    {
        /// <summary>
        /// Defaults optional properties before deserialization.
        /// </summary>
        /// <param name="context">The streaming context, used in defaulting optionalProperties.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // DataContractSerializer does not run constructors or field initializers, so the
            // default is set here. A payload without IncludePresenterNotes then yields true, and a
            // payload that has it overwrites this value.
            IncludePresenterNotes = true;
        }

        /// <summary>
        /// The database ID of the event target.
        /// </summary>
        [DataMember]
        public int ID;

        /// <summary>
        /// The public ID of the event target.
        /// </summary>
        [DataMember]
        public Guid PublicID;

        /// <summary>
        /// The event target type.
        /// </summary>
        [DataMember]
        public EventTargetType Type;

        /// <summary>
        /// The event target's image folder.
        /// </summary>
        [DataMember]
        public string ImageFolder;

        /// <summary>
        /// The event target's file path.
        /// </summary>
        [DataMember]
        public string FilePath;

        /// <summary>
        /// The event target's thumb folder.
        /// </summary>
        [DataMember]
        public string ThumbFolder;

        /// <summary>
        /// An array of captioned events.
        /// </summary>
        [DataMember]
        public PackagerEvent[] Events;

        /// <summary>
        /// A flag indicating whether the event target is packaged.
        /// </summary>
        [DataMember]
        public bool IsPackaged;

        /// <summary>
        /// A nullable Guid representing the Stream ID of the stream associated with the event target.
        /// </summary>
        [DataMember]
        public Guid? StreamID;

        /// <summary>
        /// A nullable interval for specifying how often to generate thumbnails.
        /// </summary>
        [DataMember]
        public TimeSpan? ThumbnailInterval;

        /// <summary>
        /// A flag indicating whether the presenter notes will be packaged with the slides.
        /// </summary>
        [DataMember]
        public bool IncludePresenterNotes;

        /// <summary>
        /// The content store arguments.
        /// </summary>
        [DataMember]
        public ContentStoreArgumentsWithoutPassword ContentStoreArguments;

        /// <summary>
        /// A flag indicating whether this is associated with a Unison job.
        /// </summary>
        public bool IsUnisonJob;

        /// <summary>
        /// Returns an enumerable of image file names (represented by full paths).
        /// </summary>
        /// <returns>An enumerable of image file names (represented by full paths).</returns>
        public IEnumerable<string> GetImageFilenames()
        {
            // If any event has AbsoluteSeconds, only the timed events supply slides; otherwise
            // every event does. Sequence numbers 3, 1, 3 give slide1.jpg then slide3.jpg. Events
            // must not be null, and an empty array gives an empty result.
            if (Events.Where(e => e.AbsoluteSeconds != null).Any())
            {
                // The query is lazy, so ImageFolder is read when the result is enumerated, not
                // when this method returns.
                return
                   Events
                   .Where(e => e.AbsoluteSeconds != null)
                   .Select(evnt => evnt.SequenceNumber)
                   .Distinct()
                   .OrderBy(sequenceNumber => sequenceNumber)
                   .Select(sequenceNumber => Win32.PathCombine(ImageFolder, String.Format("slide{0}.jpg", sequenceNumber)));
            }

            return
                Events
                .Select(evnt => evnt.SequenceNumber)
                .Distinct()
                .OrderBy(sequenceNumber => sequenceNumber)
                .Select(sequenceNumber => Win32.PathCombine(ImageFolder, String.Format("slide{0}.jpg", sequenceNumber)));
        }

        /// <summary>
        /// Returns an enumerable of thumb file names (represented by full paths).
        /// </summary>
        /// <returns>An enumerable of thumb file names (represented by full paths).</returns>
        public IEnumerable<string> GetThumbFilenames()
        {
            // There is no fallback here, unlike image names. Untimed events never get thumbnails,
            // so a target with no AbsoluteSeconds yields none.
            return
                Events
                .Where(pe => pe.AbsoluteSeconds != null)
                .Select(evnt => evnt.SequenceNumber)
                .Distinct()
                .OrderBy(sequenceNumber => sequenceNumber)
                .Select(sequenceNumber => Win32.PathCombine(ThumbFolder, String.Format("slide{0}.jpg", sequenceNumber)));
        }

        /// <summary>
        /// Creates a deep clone of the packager event target.
        /// </summary>
        /// <returns>A deep clone of the packager event target.</returns>
        public PackagerEventTarget Clone()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                // Round-tripping through the serializer copies every data member, including the
                // Events array and its events, into new objects.
                DataContractSerializer serializer = new DataContractSerializer(typeof(PackagerEventTarget));
                serializer.WriteObject(stream, this);
                stream.Position = 0;
                PackagerEventTarget clone = (PackagerEventTarget)serializer.ReadObject(stream);
                // IsUnisonJob and LocalBasePath are not data members, so the round trip drops them
                // and they are copied by hand.
                clone.IsUnisonJob = this.IsUnisonJob;
                clone.LocalBasePath = this.LocalBasePath;
                return clone;
            }
        }

        /// <summary>
        /// The packager event target type.
        /// </summary>
        public PackagerEventTargetType PackagerEventTargetType
        {
            get
            {
                // Only a lowercase .key suffix selects Keynote. Every other path, including one
                // without an extension, counts as Powerpoint. FilePath must not be null.
                if (this.FilePath.EndsWith(".key"))
                {
                    return PackagerEventTargetType.Keynote;
                }
                else
                {
                    return PackagerEventTargetType.Powerpoint;
                }
            }
        }

        /// <summary>
        /// The local base path.
        /// </summary>
        public string LocalBasePath { get; set; }

        /// <summary>
        /// The local file path.
        /// </summary>
        public string LocalFilePath
        {
            get
            {
                // LocalBasePath is not serialized, so on a deserialized instance it stays null
                // until set. Clone carries it over.
                return Win32.PathCombine(this.LocalBasePath, this.FilePath);
            }
        }

        /// <summary>
        /// The local manifest file path.
        /// </summary>
        public string LocalManifestFilePath
        {
            get
            {
                if (this.PackagerEventTargetType == PackagerEventTargetType.Keynote)
                {
                    // The manifest sits beside the deck, so deck.key gives deck.key.text.xml under
                    // LocalBasePath.
                    return Win32.PathCombine(this.LocalBasePath, this.FilePath + ".text.xml");
                }
                else
                {
                    // Callers must check PackagerEventTargetType before reading this property.
                    throw new NotSupportedException("Manifests are only currently supported with PackagerEventTargetType.Keynote type eventtargets");
                }
            }
        }
    }
}
