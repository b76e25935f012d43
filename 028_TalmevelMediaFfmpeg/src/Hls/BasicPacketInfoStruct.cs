namespace Talmevel.Media.Ffmpeg.Hls
{
	/// <summary>
	/// Represents the basic information of the packets
	/// </summary>
	internal struct BasicPacketInfoStruct
	{
		/// <summary>
		/// Size in bytes
		/// </summary>
		internal int NumBytes;

		/// <summary>
		/// Timestamp in seconds
		/// </summary>
		internal float Time;

		/// <summary>
		/// Constructor for the @<see cref="BasicPacketInfoStruct"/>
		/// </summary>
		internal BasicPacketInfoStruct(int numBytes, float time)
		{
			// Both fields must be assigned before the struct constructor returns.
			NumBytes = numBytes;
			Time = time;
		}
	}
}
