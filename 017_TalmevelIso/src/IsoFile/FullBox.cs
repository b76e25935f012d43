using System.IO;

namespace Talmevel.Iso.IsoFile
{
    /// <summary>
    /// This class serves as the base class for boxes of type full box.
    /// The custom interpretation of the data member 'flags' by each specific box
    /// is not accessible through the generic base box definitions. A serious access
    /// as such would need extensive error checking to cater to each specific box.
    /// Therefore staying away from the custom interpretations and providing raw box
    /// contents through the generic definitions is preferred. i.e. the boxes will
    /// behave similar to simple raw boxes (unspecified boxes).
    /// </summary>
    public class FullBox : UnspecifiedIsoBox
    {
        /// <summary>
        /// A small constructor is defined so that the full box always has enough bytes for
        /// version & flags.
        /// </summary>
        public FullBox() : base(4) { }
        
        /// <summary>
        /// version is an integer that specifies the version of this format of the box.
        /// </summary>
        /// <value>integer</value>
        public byte Version { get { return Data[0]; } set { Data[0] = value; } }

        /// <summary>
        /// The flags exist to allow box-specific information to be encoded into the regular box-header.
        /// Only 24 bits (3 bytes) are used.
        /// </summary>
        /// <value>byte[] of length 3</value>
        public byte[] Flags
        {
            // Version sits in Data[0] and flags in Data[1] to Data[3]. The getter returns a fresh
            // array, so changing one of its elements leaves Data untouched; assign a whole array
            // to change the flags.
            get { return new byte[] { Data[1], Data[2], Data[3] }; }
            // Only the first three elements are used; an array shorter than three throws
            // IndexOutOfRangeException.
            set { Data[1] = value[0]; Data[2] = value[1]; Data[3] = value[2]; }
        }

        /// <summary>
        /// This overloaded function does not consider the first 4 bytes (box-version and
        /// box-flags) while populating the box. This is essential to retain the original set
        /// behavior to retrieve the box data and also all the child boxes within this box.
        /// </summary>
        /// <returns>Mem Stream of the box payload (not including the box-version and box-flags)</returns>
        /// <seealso cref="UnspecifiedIsoBox.GetDataStream"/>
        public override MemoryStream GetDataStream() { return new MemoryStream(Data, 4, Data.Length - 4); }
    }
}
