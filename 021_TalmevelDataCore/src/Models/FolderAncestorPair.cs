/*
 * Holds two serialized integers that relate a folder to one of its ancestors: the relative depth
 * from the folder up to that ancestor and the ancestor's own depth.
 */
namespace Talmevel.Data.Core.Models
{
    using System.Runtime.Serialization;
    using System.Linq;

    [DataContract]
    public class FolderAncestorPair
    {
        [DataMember]
        private int _Depth;

        [DataMember]
        private int _AncestorDepth;

        [DataMember]
        private FolderAncestorPairExtendedProperties extendedProperties = new FolderAncestorPairExtendedProperties();

        public FolderAncestorPairExtendedProperties ExtendedProperties
        {
            get { return this.extendedProperties; }
            set { this.extendedProperties = value; }
        }

        /// <summary>
        /// Depth from this folder up to the given ancestor level.  Always nonpositive.
        /// </summary>
        public int Depth
        {
            get { return _Depth; }
            // The setter stores any int without checking its sign, so callers must keep the
            // nonpositive rule from the summary themselves.
            set
            {
                _Depth = value;
            }
        }

        public int AncestorDepth
        {
            get { return _AncestorDepth; }
            set
            {
                _AncestorDepth = value;
            }
        }

        [DataContract]
        public class FolderAncestorPairExtendedProperties
        {
        }
    }
}
