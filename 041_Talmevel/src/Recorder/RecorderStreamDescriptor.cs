using System.Runtime.Serialization;
using Talmevel.Network;

namespace Talmevel.Recorder
{
	/// <summary>
	/// Only members marked for data contract serialization are serialized; these two properties are
	/// not marked.
	/// </summary>
	[DataContract]
	public class RecorderStreamDescriptor : StreamDescriptor
	{
		// File that stream is to write out to
		public FileInfo StreamFile { get; set; }

		// The remote helper that will allow communication with this stream
		public TransferHelper Helper { get; set; }
	}
}
