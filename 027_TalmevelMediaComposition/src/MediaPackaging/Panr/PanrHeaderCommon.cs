using System;

namespace Talmevel.Media.Composition.MediaPackaging.Panr
{
	/// <summary>
	/// Field order and types form the fixed header layout; reordering changes the byte layout.
	/// </summary>
	public struct PanrHeaderCommon
	{
		public uint Signature;
		public int Version;
		public long StartTimeFirst;     // First picture time stamp            - Valid for adaptive playback.
		public long EndTimeLast;        // Last picture time stamp             - Valid for adaptive playback.
		public long StartWallTime;
		public long EndWallTime;
		public Guid MajorType;
		public Guid SubType;
		public uint FixedSizeSamples;
		public uint TemporalCompression;
		public uint SampleSize;
		public Guid FormatType;
		public int BufferSize;          // The maximum data cached per PANR stream (message, sample) (bytes)
		/// <summary>
		/// CbFormat bytes of format data follow directly after this header.
		/// </summary>
		public uint CbFormat;           // Size in bytes for the 'format struct' that follows this header
	};	// end PanrHeaderCommon
}
